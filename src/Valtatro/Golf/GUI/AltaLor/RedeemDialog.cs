using EZData;

namespace Valtatro.Golf.GUI.AltaLor
{
	/// <summary>
	/// Lists a badge for each suit that carries one; a badge is locked while its suit is.
	/// </summary>
	public class RedeemDialog : Dialog
	{
		public Root root;

		public RedeemDialog(Root root)
		{
			this.root = root;
		}

		private readonly EZData.Collection<Badge> _privateBadges = new EZData.Collection<Badge>(false);
		public EZData.Collection<Badge> Badges
		{
			get
			{
				return _privateBadges;
			}
		}

		/// <summary>
		/// The badges are made once, so what a badge learned from the server stays with it.
		/// </summary>
		protected override void Start()
		{
			foreach (Suit suit in LevelManager.Instance.Suits)
			{
				if (suit.Badge == null)
				{
					continue;
				}
				Badge badge = new Badge(this);
				badge.Id = suit.Badge.Id;
				badge.Name = suit.Badge.Name;
				badge.Type = suit.Badge.Type;
				Badges.Add(badge);
			}
		}

		protected override void Show()
		{
			foreach (Suit suit in LevelManager.Instance.Suits)
			{
				for (int i = 0; i < Badges.Count; i++)
				{
					if (suit.Badge != null && Badges.GetItem(i).Id == suit.Badge.Id)
					{
						Badges.GetItem(i).Locked = !LevelManager.Instance.GetPlayerSuit(suit.Id).Unlocked;
					}
				}
			}
		}

		public override void Back()
		{
			root.SelectedDialog = null;
		}
	}
}
