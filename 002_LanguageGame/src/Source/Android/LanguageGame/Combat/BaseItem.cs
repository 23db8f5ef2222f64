/*
 * Defines the battle items. CreateItem maps each ItemType to a subclass with its name,
 * description, amount and whether it covers a whole party. The subclasses differ in their
 * targeting flags, in IsValid, which judges from the combat state whether use would do anything,
 * and in Use, which applies Amount to the targets. Mana fills the bar, healing items heal,
 * resurrection items revive fallen heroes, and attack items damage living monsters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageGame.Data;

namespace LanguageGame
{
	/// <summary>
	/// An item the player can buy in the shop and use in a fight.
	/// </summary>
	public abstract class BaseItem
	{
		#region Properties

		public ItemType ItemType { get; private set; }

		public string Name { get; private set; }

		public string Description { get; private set; }

		/// <summary>
		/// The texture shown for this item.
		/// </summary>
		public string IconImage => ItemType.ToString();

		/// <summary>
		/// How much the item heals or hurts.
		/// </summary>
		public int Amount { get; private set; }

		/// <summary>
		/// Only ManaItem overrides this, to false.
		/// </summary>
		public virtual bool NeedsTarget => true;

		public virtual bool TargetEnemies => false;

		/// <summary>
		/// Whether the item works on the whole party that it targets.
		/// </summary>
		public bool TargetParty { get; private set; }

		/// <summary>
		/// Only ResurrectionItem overrides this, to true.
		/// </summary>
		public virtual bool TargetDeadCharacter => false;

		#endregion //Properties

		#region Methods

		protected BaseItem(ItemType itemType, string name, string description, int amount, bool targetParty)
		{
			ItemType = itemType;
			Name = name;
			Description = description;
			Amount = amount;
			TargetParty = targetParty;
		}

		/// <summary>
		/// Every call builds a new item. Any ItemType without a case throws ArgumentException, and
		/// Game1 puts every ItemType in the store, so a new enum value needs a case here too.
		/// </summary>
		public static BaseItem CreateItem(ItemType itemType)
		{
			switch (itemType)
			{
				case ItemType.ManaPotion: return new ManaItem();
				case ItemType.HealthPotion: return new HealingItem(itemType, "Health Potion", "Heals one hero.", 150, false);
				case ItemType.HealingRainScroll: return new HealingItem(itemType, "Healing Rain Scroll", "Heals the whole party.", 100, true);
				case ItemType.ResurrectionScroll: return new ResurrectionItem(itemType, "Resurrection Scroll", "Brings one fallen hero back.", 100, false);
				case ItemType.FullResurrectScroll: return new ResurrectionItem(itemType, "Full Resurrect Scroll", "Brings every fallen hero back.", 100, true);
				case ItemType.IceScroll: return new AttackItem(itemType, "Ice Scroll", "Freezes one monster.", 100, false);
				case ItemType.LightningScroll: return new AttackItem(itemType, "Lightning Scroll", "Strikes one monster hard.", 200, false);
				case ItemType.TornadoScroll: return new AttackItem(itemType, "Tornado Scroll", "Hits every monster.", 75, true);
				case ItemType.DragonFireScroll: return new AttackItem(itemType, "Dragon Fire Scroll", "Burns every monster.", 150, true);
				default: throw new ArgumentException($"No item for {itemType}");
			}
		}

		/// <summary>
		/// Whether using the item now would do anything.
		/// </summary>
		public abstract bool IsValid(CombatEngine combat);

		/// <summary>
		/// Works the item's effect on its targets.
		/// </summary>
		public abstract void Use(CombatScreen screen, List<Combatant> targets);

		#endregion //Methods
	}

	/// <summary>
	/// Fills the mana bar.
	/// </summary>
	public class ManaItem : BaseItem
	{
		/// <summary>
		/// Amount is MaxMana truncated to int, and Use never reads it.
		/// </summary>
		public ManaItem() : base(ItemType.ManaPotion, "Mana Potion", "Fills the mana bar.", (int)CombatEngine.MaxMana, false)
		{
		}

		public override bool NeedsTarget => false;

		public override bool IsValid(CombatEngine combat) => !combat.IsManaFull;

		public override void Use(CombatScreen screen, List<Combatant> targets)
		{
			// Adds mana one call at a time until the bar is full, so each AddMana call has to move
			// the bar toward full or this loop never ends.
			while (!screen.Combat.IsManaFull)
			{
				screen.Combat.AddMana();
			}
		}
	}

	/// <summary>
	/// Heals living heroes.
	/// </summary>
	public class HealingItem : BaseItem
	{
		public HealingItem(ItemType itemType, string name, string description, int amount, bool targetParty) : base(itemType, name, description, amount, targetParty)
		{
		}

		/// <summary>
		/// Validity is judged from the whole party in combat.Players, not from the targets later
		/// passed to Use.
		/// </summary>
		public override bool IsValid(CombatEngine combat) => combat.Players.PlayersAreMissingHealth;

		public override void Use(CombatScreen screen, List<Combatant> targets)
		{
			foreach (var target in targets)
			{
				// No alive check here, unlike the resurrection and attack items, so which targets
				// come in is up to the caller.
				target.Heal(Amount);
			}
		}
	}

	/// <summary>
	/// Brings fallen heroes back.
	/// </summary>
	public class ResurrectionItem : BaseItem
	{
		public ResurrectionItem(ItemType itemType, string name, string description, int amount, bool targetParty) : base(itemType, name, description, amount, targetParty)
		{
		}

		public override bool TargetDeadCharacter => true;

		public override bool IsValid(CombatEngine combat) => combat.Players.HasDeadPlayers;

		public override void Use(CombatScreen screen, List<Combatant> targets)
		{
			// With TargetParty set, the passed targets are ignored and every fallen party member
			// is revived; otherwise only the fallen among the targets are. Living heroes are
			// skipped either way, and each revived hero gets Amount, 100 for both scrolls.
			foreach (var target in (TargetParty ? screen.Combat.Players.PartyMembers : targets).Where(x => !x.IsAlive))
			{
				target.Resurrect(Amount);
			}
		}
	}

	/// <summary>
	/// Hurts monsters.
	/// </summary>
	public class AttackItem : BaseItem
	{
		public AttackItem(ItemType itemType, string name, string description, int amount, bool targetParty) : base(itemType, name, description, amount, targetParty)
		{
		}

		public override bool TargetEnemies => true;

		public override bool IsValid(CombatEngine combat) => true;

		public override void Use(CombatScreen screen, List<Combatant> targets)
		{
			// Dead monsters are skipped; IsValid is always true, so attack items can be used at
			// any time.
			foreach (var target in targets.Where(x => x.IsAlive))
			{
				target.Damage(screen.Engine, Amount);
			}
		}
	}
}
