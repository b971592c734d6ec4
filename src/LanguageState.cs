/*
 * Supported languages, with Default first at value zero.
 */
using UnityEngine;

public enum LanguageState
{
    Default,
    Korean,
    English,
    Chinese_Old,
    Chinese_Sim,
    French,
    German,
    Japanese
};
