/*
 * Stores per-car upgrade data in Upgrades.xml under Application.persistentDataPath, read and
 * written with XmlSerializer. Awake loads the file; if loading throws, it copies the bundled
 * "Upgrades" resource over the file and loads again. Each getter returns the field of the first
 * entry whose CarIndex matches, or a fixed default when state is null or nothing matches. Each
 * setter changes the first match and rewrites the whole file; no new entry is ever added for an
 * unknown car.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class UpgradesXml : MonoBehaviour
{
    /// <summary>
    /// Holds the deserialized file and is shared by every getter and setter. It stays null if the
    /// second load in Awake also throws.
    /// </summary>
    private UpgradeState state;

    /// <summary>
    /// The file's layout is an Information root holding an Upgrades element with one Upgrade
    /// element per car.
    /// </summary>
    [System.Serializable]
    [XmlRoot("Information")]
    public class UpgradeState
    {
        [XmlArrayItem("Upgrade")]
        public UpgradeItem[] Upgrades;
    }

    [System.Serializable]
    public class UpgradeItem
    {
        /// <summary>
        /// Fields are stored as XML attributes under these names, so renaming one stops existing
        /// files from filling that field.
        /// </summary>
        [XmlAttribute("car_index")]
        public int CarIndex;

        [XmlAttribute("car_color")]
        public int CarColor;

        [XmlAttribute("installed_upgrades")]
        public string InstalledUpgrades;

        [XmlAttribute("installed_tuning")]
        public string InstalledTuning;

        [XmlAttribute("cur_acceleration")]
        public int Acceleration;

        [XmlAttribute("cur_braking")]
        public int Braking; 

        [XmlAttribute("cur_handling")]
        public int Handling;
    }

    private void Awake() {
        // Any exception, whether the file is missing or malformed, triggers the reset, so a
        // damaged file is replaced by the bundled default.
        try {
            state = this.Load(Application.persistentDataPath + "/Upgrades.xml");
        }
        catch {
            CreateXml();
            state = this.Load(Application.persistentDataPath + "/Upgrades.xml");
        }
    }

    public void Save(string filePath, UpgradeState state)
    {
        var serializer = new XmlSerializer(typeof(UpgradeState));
        // StreamWriter overwrites the file, so the file always reflects the full state passed in.
        using (TextWriter writer = new StreamWriter(filePath))
        {
            serializer.Serialize(writer, state);
        }
    }

    public UpgradeState Load(string filePath)
    {
        var serializer = new XmlSerializer(typeof(UpgradeState));
        using (StreamReader reader = new StreamReader(filePath))
        {
            return (UpgradeState)(serializer.Deserialize(reader));
        }
    }

    private void CreateXml() {
        // Needs a TextAsset named "Upgrades" in a Resources folder; if it is missing, Load returns
        // null and reading text throws.
        TextAsset xmlFile = Resources.Load("Upgrades") as TextAsset;
        string xmlText = xmlFile.text;
        File.WriteAllText(Application.persistentDataPath + "/Upgrades.xml", xmlText);
    }

    public string LoadUpgrades(int carIndex) {
        if (state != null) {
            foreach (UpgradeItem item in state.Upgrades) {
                if (item.CarIndex == carIndex) {
                    return item.InstalledUpgrades;
                }
            }
        }
        // Default for an unknown car or an unloaded state: eight '1' characters.
        return "11111111";
    }

    public int LoadColor(int carIndex) {
        if (state != null) {
            foreach (UpgradeItem item in state.Upgrades) {
                if (item.CarIndex == carIndex) {
                    return item.CarColor;
                }
            }
        }
        return 0;
    }

    public string LoadTuning(int carIndex) {
        if (state != null) {
            foreach (UpgradeItem item in state.Upgrades) {
                if (item.CarIndex == carIndex) {
                    return item.InstalledTuning;
                }
            }
        }
        // Default for an unknown car or an unloaded state: eight '0' characters.
        return "00000000";
    }

    public int LoadAcceleration(int carIndex) {
        if (state != null) {
            foreach (UpgradeItem item in state.Upgrades) {
                if (item.CarIndex == carIndex) {
                    return item.Acceleration;
                }
            }
        }
        return 0;
    }

    public int LoadHandling(int carIndex) {
        if (state != null) {
            foreach (UpgradeItem item in state.Upgrades) {
                if (item.CarIndex == carIndex) {
                    return item.Handling;
                }
            }
        }
        return 0;
    }

    public int LoadBraking(int carIndex) {
        if (state != null) {
            foreach (UpgradeItem item in state.Upgrades) {
                if (item.CarIndex == carIndex) {
                    return item.Braking;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// An unknown carIndex changes nothing, but the file is still rewritten.
    /// </summary>
    public void SaveUpgrades(int carIndex, string upgrades) {
        foreach (UpgradeItem item in state.Upgrades) {
            if (item.CarIndex == carIndex) {
                item.InstalledUpgrades = upgrades;
                break;
            }
        }
        Save();
    }

    public void SaveColor(int carIndex, int carColor) {
        foreach (UpgradeItem item in state.Upgrades) {
            if (item.CarIndex == carIndex) {
                item.CarColor = carColor;
                break;
            }
        }
        Save();
    }

    public void SaveTuning(int carIndex, string tuning) {
        foreach (UpgradeItem item in state.Upgrades) {
            if (item.CarIndex == carIndex) {
                item.InstalledTuning = tuning;
                break;
            }
        }
        Save();
    }

    public void SaveAcceleration(int carIndex, int curAcceleration) {
        foreach (UpgradeItem item in state.Upgrades) {
            if (item.CarIndex == carIndex) {
                item.Acceleration = curAcceleration;
                break;
            }
        }
        Save();
    }

    public void SaveBraking(int carIndex, int curBraking) {
        foreach (UpgradeItem item in state.Upgrades) {
            if (item.CarIndex == carIndex) {
                item.Braking = curBraking;
                break;
            }
        }
        Save();
    }

    public void SaveHandling(int carIndex, int curHandling) {
        foreach (UpgradeItem item in state.Upgrades) {
            if (item.CarIndex == carIndex) {
                item.Handling = curHandling;
                break;
            }
        }
        Save();
    }

    /// <summary>
    /// Every setter ends here, so each single change writes the whole state to disk.
    /// </summary>
    private void Save() {
        Save(Application.persistentDataPath + "/Upgrades.xml", state);
    }
}
