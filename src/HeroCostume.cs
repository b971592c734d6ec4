/*
 * Costume IDs in the 20000 range, numbered like GMSItemID's costumes.
 */
using UnityEngine;

public enum HeroCostume
{
    DEFAULT = 20000,
    ENGINEER = 20001,
    HIGHSCHOOLGIRL = 20002,
    THIEF = 20003,
    ANGEL = 20004,
    MILITARYGIRL = 20005,
    SCIENTIST = 20006,
    MARINE = 20007,
    SPECIALAGENT = 20008,
}
