/*
 * Banner with three faces, pinata, daily quest and free gift, chosen by priority in that order on
 * each Refresh, which toggles the matching children and sets whether a click counts. Later passes
 * mostly keep the previous face; DoClick calls GoPinata when something is ready to collect.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Tiraja_Pinata : Tiraja
{

	public GameObject pinata;
	public GameObject daily;
	public GameObject gift;

	public Text questOngoing;
	public Text questReward;
	public Text questRewardStrike;
	public Text questAnnounceTime;

	public Text giftTime;
	public Text giftReward;

	public static bool justPickedQuest = false;

	private int alternadorFreegift = 0;

	private enum PinataMode
	{
		Pinata,
		Daily,
		Gift,
		None
	}
	private PinataMode mode;

	public override void DoClick()
	{
		if (isButton)
		{
			if (QuestControl.recover.content && !QuestControl.collected.content)
			{
				Interface.instance.GoPinata();
			}
			else if (GiftSystem.hasReward)
			{
				Interface.instance.GoPinata();
			}
			else if (Pinata.hasPinata.content)
			{
				Interface.instance.GoPinata();
			}
		}
	}

	public override void Check()
	{
		// Keeps the strike-through text aligned with the reward text while the daily face shows
		// it.
		if( mode == PinataMode.Daily && questRewardStrike.isActiveAndEnabled)
		{
			questRewardStrike.transform.position = questReward.transform.position;
			questRewardStrike.rectTransform.offsetMin = questReward.rectTransform.offsetMin;
			questRewardStrike.rectTransform.offsetMax = questReward.rectTransform.offsetMax;
		}
	}

	private bool dailyOnHold = false;

	/// <summary>
	/// True when no quest is active (negative id) and quests are enabled; a Daily refresh then
	/// starts a new quest.
	/// </summary>
	public static bool newQuest
	{
		get
		{
			return QuestControl.currentId.content < 0 && QuestControl.QuestEnabled();
		}
	}

	public override bool Refresh(bool _first, bool _priority = false)
	{
		if (_first && justPickedQuest)
		{
			justPickedQuest = false;
		}

		// A negative unlock value for the current character hides the banner.
		if (Purchases.unlocked.prefs[Control.characterIndex.content].content < 0)
		{
			return false;
		}

		int dif = GiftSystem.DifSeconds();
		bool showDaily = (QuestControl.QuestEnabled() && ((QuestControl.recover.content && !QuestControl.collected.content) || (newQuest) || justPickedQuest));
		bool showGift = true;

		// Only first passes, or passes already on the pinata face, reroll the face; later passes
		// keep the current one.
		if (_first || mode == PinataMode.Pinata)
		{
			// When DifSeconds exceeds 120, the gift face comes up only every 4 to 6 passes, and
			// then half the time yields to the daily face if quests are enabled and nothing is
			// recovered or collected.
			if (dif > 120)
			{
				alternadorFreegift--;
				if (alternadorFreegift <= 0)
				{
					if (QuestControl.QuestEnabled() && !QuestControl.recover.content && !QuestControl.collected.content)
					{
						if(UnityEngine.Random.value < .5f)
						{
							showDaily = true;
							showGift = false;
						}
					}
					alternadorFreegift = UnityEngine.Random.Range(4, 7);
				}
				else
				{
					showGift = false;
				}
			}
		}
		else
		{
			showDaily = (mode == PinataMode.Daily);
			showGift = (mode == PinataMode.Gift);
		}

		// On later passes a newly available quest replaces the gift face.
		if( !_first && newQuest  && mode== PinataMode.Gift ){
			showDaily = true;
			showGift = false;
		}

		// Gift is forced when DifSeconds is zero or below, or on priority refreshes, though pinata
		// or daily still win below.
		if (dif <= 0 || _priority) {
			showGift = true;
		}

		if (Pinata.hasPinata.content)
		{
			mode = PinataMode.Pinata;
		}
		else if (showDaily) {
			mode = PinataMode.Daily;
		}
		else if(showGift){
			mode = PinataMode.Gift;
		}
		else
		{
			mode = PinataMode.None;
		}
		// Once shown, a later pass never drops to None; it falls back to the gift face.
		if(mode == PinataMode.None && !_first && shown)
		{
			mode = PinataMode.Gift;
		}

		pinata.SetActive(mode == PinataMode.Pinata);
		daily.SetActive(mode == PinataMode.Daily);
		gift.SetActive(mode == PinataMode.Gift);
		if (mode == PinataMode.Pinata)
		{
			isButton = true;
			shown = true;
		}
		else if (mode == PinataMode.Daily)
		{
			if (newQuest)
			{
				QuestControl.NewQuest();
			}
			shown = true;
			SetupDaily();
		}
		else if (mode == PinataMode.Gift)
		{
			isButton = GiftSystem.hasReward;
			shown = true;
			giftReward.transform.parent.gameObject.SetActive(GiftSystem.hasReward);
			giftTime.transform.parent.gameObject.SetActive(!GiftSystem.hasReward);
			giftTime.text = GiftSystem.TimeLeftText();
		}
		else
		{
			shown = false;
		}
		return shown;
	}

	/// <summary>
	/// Ongoing text shows while nothing is recovered or collected; reward and strike show when
	/// recovered but uncollected; announce time shows after collection.
	/// </summary>
	private void SetupDaily()
	{
		isButton = (QuestControl.recover.content && !QuestControl.collected.content);
		questOngoing.gameObject.SetActive(!QuestControl.recover.content && !QuestControl.collected.content);
		questReward.transform.parent.gameObject.SetActive(QuestControl.recover.content && !QuestControl.collected.content);
		questRewardStrike.gameObject.SetActive(QuestControl.recover.content && !QuestControl.collected.content);
		questAnnounceTime.transform.parent.gameObject.SetActive(QuestControl.collected.content);

		questOngoing.text = QuestControl.QuestText();
		questReward.text = QuestControl.QuestText();
		questAnnounceTime.text = GiftSystem.TimeLeftText();
		questRewardStrike.text = QuestControl.QuestText();
	}
}
