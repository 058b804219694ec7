/*
 * Holds balance tables for units, buildings, magic, cooldowns, size multipliers, AI speed and
 * nexus HP as an asset created from the editor menu, with each list shown as a table in the Odin
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu]
public class UnitPowerInformations1 : ScriptableObject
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
}
