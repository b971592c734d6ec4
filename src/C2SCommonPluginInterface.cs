/*
 * Empty base class that C2SNewsBanner2PluginInterface derives from; it adds no members.
 */
using UnityEngine;

public class C2SCommonPluginInterface
{
}
