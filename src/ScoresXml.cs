/*
 * Persists per-level scores in Scores.xml under persistentDataPath. Each entry is keyed by level,
 * mode and lane and carries an MD5 of its value. Awake loads the whole file into state. When
 * reading fails, it first copies the default contents from the "Scores" text resource. LoadScore
 * and SaveScore then search that in-memory list and write the whole list back through Save.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Load and save scores using Xml
/// </summary>
public class ScoresXml : MonoBehaviour
{
    /// <summary>
    /// Scores list
    /// </summary>    
    [Serializable, XmlRoot("Information")]
    public class ScoreState
    {
        /// <summary>
        /// Serialized as an &lt;Information&gt; root holding one &lt;Score&gt; element per item.
        /// </summary>
        [XmlArrayItem("Score")]
        public ScoreItem[] Scores;
    }

    [Serializable]
    public class ScoreItem
    {
        /// <summary>
        /// Every field is written as an XML attribute of its &lt;Score&gt; element, under the given
        /// attribute name.
        /// </summary>
        [XmlAttribute("game_level")]
        public int GameLevel;
        [XmlAttribute("game_mode")]
        public int GameMode;
        [XmlAttribute("game_lane")]
        public int GameLane;
        [XmlAttribute("score_value")]
        public float ScoreValue;
        [XmlAttribute("score_id")]
        public string ScoreId;
    }

    /// <summary>
    /// Set once in Awake; LoadScore and SaveScore read and change this same object.
    /// </summary>
    private ScoreState state;

    void Awake()
    {
        try
        {
            state = Load(Application.persistentDataPath + "/Scores.xml");
        }
        catch
        {
            // Any load failure, whether a missing file or unreadable XML, overwrites the file with
            // the bundled defaults before retrying.
            CreateXml();

            state = Load(Application.persistentDataPath + "/Scores.xml");
        }
    }

    public void Save(string filePath, ScoreState state)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ScoreState));

        // StreamWriter replaces any existing file, so each save rewrites the full list.
        using (TextWriter writer = new StreamWriter(filePath))
        {
            serializer.Serialize(writer, state);
        }
    }

    public ScoreState Load(string filePath)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ScoreState));

        ScoreState result;

        using (StreamReader reader = new StreamReader(filePath))
        {
            result = (ScoreState)serializer.Deserialize(reader);
        }

        return result;
    }

    public float LoadScore(int gameLevel, int gameMode, int gameLane)
    {
        if (state != null)
        {
            // Only the first entry matching all three keys is used.
            foreach (ScoreItem score in state.Scores)
            {
                if (score.GameLevel == gameLevel && score.GameMode == gameMode && score.GameLane == gameLane)
                {
                    string verifyMd5 = Utilities.Md5Sum(score.ScoreValue.ToString());

                    // When the stored hash does not match the value, the entry is reset to 0 with
                    // a fresh hash and saved at once, so later loads return 0 without resetting
                    // again.
                    if (!verifyMd5.Equals(score.ScoreId))
                    {
                        score.ScoreValue = 0;

                        score.ScoreId = Utilities.Md5Sum(score.ScoreValue.ToString());

                        Save(Application.persistentDataPath + "/Scores.xml", state);
                    }

                    return score.ScoreValue;
                }
            }
        }

        // Returned both when state is null and when no entry matches the keys.
        return 0;
    }

    public void SaveScore(int gameLevel, int gameMode, int gameLane, float scoreValue)
    {
        // Only existing entries are updated; a key combination absent from the file adds nothing,
        // though the file is still rewritten.
        foreach (ScoreItem score in state.Scores)
        {
            if (score.GameLevel == gameLevel && score.GameMode == gameMode && score.GameLane == gameLane)
            {
                score.ScoreValue = scoreValue;

                score.ScoreId = Utilities.Md5Sum(score.ScoreValue.ToString());

                break;
            }
        }

        Save(Application.persistentDataPath + "/Scores.xml", state);
    }

    private void CreateXml()
    {
        // Reads the default score list bundled as a text asset under Resources.
        TextAsset asset = Resources.Load("Scores") as TextAsset;

        string initialData = asset.text;

        File.WriteAllText(Application.persistentDataPath + "/Scores.xml", initialData);
    }
}
