/*
 * Holds three shared text labels as static, non-readonly fields that any code can read or
 * reassign.
 */
using UnityEngine;


public static class Strings
{
    public static string crashed = "Crashed";
    public static string speed = "Speed";
    public static string distance = "Distance";
}
