/*
 * Declares no members of its own, so it behaves exactly as EffectBooster.
 */
using UnityEngine;

public class EffectBoosterRecoverFullHP : EffectBooster 
{
}
