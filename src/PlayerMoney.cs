/*
 * Keeps the player's money in PlayerPrefs next to an MD5 hash of its decimal text, and resets the
 * money to 0 when the two disagree. LoadMoney runs in Awake. AddPlayerMoney changes the amount,
 * saves the money and its hash through SaveMoney, refreshes the optional label and reports the
 * money achievement.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMoney : MonoBehaviour
{
    public int playerMoney;
    public Text moneyTxt;

    void Awake()
    {
        LoadMoney();
    }

    /// <summary>
    /// Load current player money
    /// </summary>
    private void LoadMoney()
    {
        string verifyMd5 = null;
        string realMd5 = null;
        
        string field = Utilities.moneyVerifyField;

        if (PlayerPrefs.HasKey("PlayerMoney"))
        {
            playerMoney = PlayerPrefs.GetInt("PlayerMoney");

            // The hash is only computed when a saved amount exists; with no saved key, realMd5
            // stays null and the inspector value of playerMoney is kept.
            realMd5 = Utilities.Md5Sum(playerMoney.ToString());
        }

        if (PlayerPrefs.HasKey(field))
        {
            verifyMd5 = PlayerPrefs.GetString(field);
        }


        // A saved amount with no stored hash also fails this check, because verifyMd5 stays null,
        // so the money is zeroed.
        if (realMd5 != null && !realMd5.Equals(verifyMd5))
        {
            playerMoney = 0;
            
            SaveMoney();
        }

        if (moneyTxt)
        {
            moneyTxt.text = playerMoney.ToString();
        }
    }

    /// <summary>
    /// Add passed money to the player
    /// </summary>
    /// <param name="money"></param>
    public void AddPlayerMoney(int money)
    {
        playerMoney += money;

        SaveMoney();

        if (moneyTxt)
        {
            moneyTxt.text = playerMoney.ToString();
        }

        // Every call made while the total is 100000 or more reports achievement 1 again, not just
        // the first one to cross the line.
        if (playerMoney >= 100000 && Social2.Instance)
        {
            Social2.Instance.ReportProgress(1);
        }
    }

    /// <summary>
    /// Save player money
    /// </summary>
    private void SaveMoney()
    {
        PlayerPrefs.SetInt("PlayerMoney", playerMoney);

        // The hash is written with the money so LoadMoney can verify the pair on the next start.
        PlayerPrefs.SetString(Utilities.moneyVerifyField, Utilities.Md5Sum(playerMoney.ToString()));
    }
}
