/*
 * Holds two static four-entry name arrays, one of kids and one of enemies.
 */
using UnityEngine;



public class ImpossibleFight
{


    public static string[] kids = new string[] { "TIMMY", "KAMMY", "JACKO","SALLY" };
    public static string[] enemies = new string[] { "STANLEY", "PROF. LEE", "MOMSTER", "MR. SWANSON" };


}
