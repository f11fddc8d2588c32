/*
 * Holds one persistent Social2 object that wraps Unity's Social API for sign-in, leaderboard
 * scores, achievements and the built-in leaderboard and achievement screens. Awake keeps the first
 * instance across scene loads and destroys later copies, so Instance always refers to the
 * surviving one. ReportScore and ReportProgress take small integer codes that they map to
 * identifiers in Utilities. Both calls only send anything while the local user is authenticated,
 * so Init must have succeeded before any reporting takes effect.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Social2 : MonoBehaviour
{
    public static Social2 Instance
    {
        get; private set;
    }

    public string nextLevelName;

    void Awake()
    {
        if (Instance)
        {
            // Later copies, such as one created when its scene is loaded again, are removed in the
            // same frame so Instance is not replaced.
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Try to authenticated 
    /// </summary>
    public void Init()
    {
        // The result callback is empty, so success or failure shows only through
        // Social.localUser.authenticated.
        Social.localUser.Authenticate((bool success) =>
        {
        });
    }

    private void LoadLevel()
    {
        if (nextLevelName != null && !nextLevelName.Equals(string.Empty))
            SceneManager.LoadScene(nextLevelName);
    }

    /// <summary>
    /// Report score if user authenticated
    /// </summary>
    /// <param name="leaderboard"></param>
    /// <param name="score"></param>
    public void ReportScore(int leaderboard, float score)
    {
        // When the user is not signed in, the score is dropped and not queued.
        if(Social.localUser.authenticated)
        {
            // Codes 1 to 6 select leaderboard1 to leaderboard6; any other code sends nothing.
            switch(leaderboard)
            {
                case 1:
                    {
                        // The cast truncates the float, so 1234.9 is reported as 1234.
                        Social.ReportScore((long)score, Utilities.leaderboard1, (bool success) =>
                        {
                        });

                        break;
                    }
                case 2:
                    {
                        Social.ReportScore((long)score, Utilities.leaderboard2, (bool success) =>
                        {
                        });

                        break;
                    }
                case 3:
                    {
                        Social.ReportScore((long)score, Utilities.leaderboard3, (bool success) =>
                        {
                        });

                        break;
                    }
                case 4:
                    {
                        Social.ReportScore((long)score, Utilities.leaderboard4, (bool success) =>
                        {
                        });

                        break;
                    }
                case 5:
                    {
                        Social.ReportScore((long)score, Utilities.leaderboard5, (bool success) =>
                        {
                        });

                        break;
                    }
                case 6:
                    {
                        Social.ReportScore((long)score, Utilities.leaderboard6, (bool success) =>
                        {
                        });

                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Report achievement if player authenticated
    /// </summary>
    /// <param name="achievement"></param>
    public void ReportProgress(int achievement)
    {
        if (Social.localUser.authenticated)
        {
            // Codes 1 to 5 select an achievement identifier; any other code sends nothing.
            switch(achievement)
            {
                case 1:
                    {
                        // A progress value of 100.0 reports the achievement as fully complete.
                        Social.ReportProgress(Utilities.achievement_100000_money, 100.0, (bool success) =>
                        {
                        });

                        break;
                    }
                case 2:
                    {
                        Social.ReportProgress(Utilities.achievement_15000_score, 100.0, (bool success) =>
                        {
                        });

                        break;
                    }
                case 3:
                    {
                        Social.ReportProgress(Utilities.achievement_5_cars, 100.0, (bool success) =>
                        {
                        });

                        break;
                    }
                case 4:
                    {
                        Social.ReportProgress(Utilities.achievement_destroy_5_cars, 100.0, (bool success) =>
                        {
                        });

                        break;
                    }
                case 5:
                    {
                        Social.ReportProgress(Utilities.achievement_150_kmh_in_20_sec, 100.0, (bool success) =>
                        {
                        });

                        break;
                    }
            }
        }
    }

    public void ShowLeaderboard()
    {
        // Init only starts sign-in and its callback is not awaited, so the screen below is
        // requested whether or not sign-in has finished.
        if (!Social.localUser.authenticated)
            Init();

        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        // Same ordering as ShowLeaderboard: sign-in is started but not waited for.
        if (!Social.localUser.authenticated)
            Init();

        Social.ShowAchievementsUI();
    }


    public void SignOut()
    {
    }
}
