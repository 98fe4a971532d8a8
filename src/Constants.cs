/*
 * Holds one public static readonly integer id that cannot be changed after type initialization.
 */
using UnityEngine;

public class Constants
{
    public static readonly int TRIGERS_AXE_TEMPLATE_ID = 10135;
}
