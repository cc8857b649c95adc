/*
 * View bound to MissionController that adds nothing beyond the base Awake.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Dev
{
	public class MissionLauncherDevScript : IoView<MissionController>
	{
		protected override void Awake()
		{
			base.Awake();
		}
	}

}
