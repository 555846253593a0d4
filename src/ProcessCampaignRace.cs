/*
 * Campaign race processor that overrides nothing, so rewards follow ProcessBase exactly.
 */
using UnityEngine;

public class ProcessCampaignRace : ProcessBase
{

}
