/*
 * Runs one-off upgrade steps by comparing the version code stored on the device with the
 * newVersionCode set on this component. Start does this in order: read the old code, patch, then
 * store the new code.
 */
using UnityEngine;

public class Patches : MonoBehaviour
{
    public int newVersionCode;

    private int oldVersionCode = 0;

    void Start()
    {
        LoadVersionCode();

        Patch();

        // Saving last means the next launch compares against this build's code, so each patch
        // block runs once per upgrade.
        SaveVersionCode();
    }

    private void LoadVersionCode()
    {
        oldVersionCode = PlayerPrefs.GetInt("VersionCode", 0);
    }

    private void Patch()
    {
        // Matches fresh installs too, since a missing key loads as 0.
        if (oldVersionCode < 1)
        {
        }
    }

    private void SaveVersionCode()
    {
        PlayerPrefs.SetInt("VersionCode", newVersionCode);
    }
    
}
