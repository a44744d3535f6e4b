/*
 * Runs one spin at a time. OnSpinClick checks the Spinning flag and the caps balance, takes the
 * bet at once and starts Spin. Spin changes the reels in 0.1 second steps and pays out only when
 * every reel matches. Show clears the result and reads the balance again.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.Environment
{
	/// <summary>
	/// The slot machine's game: a spin costs Bet caps, the three reels turn for SpinTime seconds
	/// and stop on random symbols; three equal symbols pay Bet times WinMultiplier.
	/// </summary>
	public class SlotMachinePanel : UIView
	{
		public GameObject SpinButton;
		public GameObject CloseButton;
		public List<UISprite> Reels;
		public List<string> Symbols;
		public UILabel BalanceLabel;
		public UILabel ResultLabel;
		public int Bet = 10;
		public int WinMultiplier = 10;
		public float SpinTime = 2f;

		public bool Spinning { get; private set; }

		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			Hideable = true;
			UIEventListener.Get(SpinButton).onClick += OnSpinClick;
			UIEventListener.Get(CloseButton).onClick += OnCloseClick;
		}

		public override bool Show()
		{
			var shown = base.Show();
			ResultLabel.text = string.Empty;
			BalanceLabel.text = PlayerCaps.GetCaps().ToString();
			return shown;
		}

		private void OnSpinClick(GameObject go)
		{
			if (Spinning)
				return;
			var caps = PlayerCaps.GetCaps();
			// With fewer caps than the bet, nothing happens and no message is shown.
			if (caps < Bet)
				return;
			PlayerCaps.WriteCaps(caps - Bet);
			BalanceLabel.text = (caps - Bet).ToString();
			StartCoroutine(Spin());
		}

		private IEnumerator Spin()
		{
			Spinning = true;
			ResultLabel.text = string.Empty;
			GameManager.SoundManager.PlaySound("slot_machine_start");
			var result = new int[Reels.Count];
			var time = 0f;
			while (time < SpinTime)
			{
				// Each reel keeps turning until its share of the spin time has passed.
				for (var i = 0; i < Reels.Count; i++)
				{
					// With three reels and SpinTime 2, reel 0 stops changing after about 0.67 s,
					// reel 1 after about 1.33 s and reel 2 at the end, so the reels stop left to
					// right.
					if (time < SpinTime * (i + 1) / Reels.Count)
					{
						// The int overload excludes the upper bound, so the indexes run from 0 to
						// Symbols.Count - 1.
						result[i] = Random.Range(0, Symbols.Count);
						Reels[i].spriteName = Symbols[result[i]];
					}
				}
				GameManager.SoundManager.PlaySound("slot_effect");
				yield return new WaitForSeconds(0.1f);
				time += 0.1f;
			}

			var win = true;
			for (var i = 1; i < result.Length; i++)
			{
				if (result[i] != result[0])
					win = false;
			}
			if (win)
			{
				// The balance is read again here. With Bet 10 and WinMultiplier 10, a win adds
				// 100, a net gain of 90 after the bet.
				var caps = PlayerCaps.GetCaps() + Bet * WinMultiplier;
				PlayerCaps.WriteCaps(caps);
				BalanceLabel.text = caps.ToString();
				ResultLabel.text = "+" + Bet * WinMultiplier;
				GameManager.SoundManager.PlaySound("slot_machine_win");
			}
			Spinning = false;
		}

		private void OnCloseClick(GameObject go)
		{
			Hide();
		}
	}
}
