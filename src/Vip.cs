/*
 * Empty module type deriving from ModuleBase, with no members of its own.
 */
using UnityEngine;

public class Vip : ModuleBase
{

   
}
