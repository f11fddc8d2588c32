/*
 * Lays out a road of reused city blocks along the z axis. Awake loads one hidden copy of each
 * named block, Start builds three, and every later Build call comes from a block's trigger. Each
 * Build picks one of two candidate blocks for the current slot, moves it to the next z position
 * and makes it active.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityBuilder : MonoBehaviour
{

    [HideInInspector]
    public List<GameObject> cityBlock = new List<GameObject>();
    public string[] cityBlockName;
    public int[] cityBlock1Num;
    public int[] cityBlock2Num;
    public Vector3 offsetV3;

    public int flowDensity;

    private int curIndexBlock = 0;
    private Vector3 curOffsetV3;

    private Spawners spawners;
    private int gameDirection = 0;

    // Use this for initialization
    void Awake()
    {
        // Each name is a prefab path under Resources/Levels; its single copy is reused, so picking
        // it again moves it away from its earlier place.
        for (int idBlock = 0; idBlock < cityBlockName.Length; idBlock++)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Levels/" + cityBlockName[idBlock]), Vector3.zero, Quaternion.identity);
            go.transform.SetParent(this.transform);
            cityBlock.Add(go);
            go.SetActive(false);
        }
    }

    void Start()
    {
        gameDirection = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController2>().CurGameDirection;
        // Three calls place blocks at z 0, 94 and 188 before the player moves.
        for (int i = 0; i < 3; i++)
        {
            Build();
        }


    }

    public void Build()
    {
        BuildCity();
        curIndexBlock++;
        // The slot index wraps at cityBlock1Num's length, so cityBlock2Num needs at least that
        // many entries.
        if (curIndexBlock == cityBlock1Num.Length)
            curIndexBlock = 0;
    }

    void BuildCity()
    {
        Transform t = null;
        // The integer overload excludes the upper bound, so bl is 0 or 1.
        int bl = Random.Range(0, 2);
        if (bl == 0)
        {
            t = cityBlock[cityBlock1Num[curIndexBlock]].transform;
        }
        else
        {
            t = cityBlock[cityBlock2Num[curIndexBlock]].transform;
        }

        t.position = curOffsetV3;
        t.gameObject.SetActive(true);
        // A block used again must build the next one again when the player reaches it.
        t.GetComponentInChildren<CityBuildCollider>().triggered = false;
        // Each block is placed 94 units further along z than the last.
        curOffsetV3 = curOffsetV3 + new Vector3(0, 0, 94);


    }



}
