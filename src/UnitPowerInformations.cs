/*
 * A data asset, creatable from the Create menu, that holds balance lists shown as Odin tables for
 * units, builds, magic, cooldowns, size multipliers and AI unit speeds, plus two nexus HP
 * settings.
 */
using System.Collections.Generic;
using UnityEngine;

using Sirenix.OdinInspector;

[CreateAssetMenu]
public class UnitPowerInformations :SerializedScriptableObject
{
    [TableList]
    public List<AiUnitStatus> UnitPowerBalance;

    [TableList]
    public List<AiUnitStatus> BuildPowerBalance;

    [TableList]
    public List<MagicStatus> MagicPowerBalance;

    [TableList]
    public List<CoolTimeStatus> CoolTimeBalance;

    [TableList]
    public List<SizePower> SizeMultiplePowers;

    [TableList]
    public List<AiUnitSpeed> aiUnitSpeed;

    public NexusStatus NexusHpBalance;
    public NexusStatus EnemyNexusHpBalance;

    

}
