/*
 * Carries a reward's tier, its source, a ViaIAP flag and the list of rewards granted.
 */
using System.Collections.Generic;
using Assets.Scripts.Model;

namespace Assets.Scripts.Controllers
{
	public class RewardDetails
	{
	    public RewardValue Value { get; set; }
	    public RewardSource Source { get; set; }
	    public bool ViaIAP { get; set; }

	    public List<Reward> Rewards { get; set; }
	}
}
