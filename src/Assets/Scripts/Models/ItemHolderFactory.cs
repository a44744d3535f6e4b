/*
 * Turns a string item id and a stack size into an ItemHolder that wraps a newly built item object.
 * The ids cover weapons, ammo, clothing, raw and crafted resources, recipes, furniture, rugs,
 * food, seeds, building parts and placeable utilities. The instance GetItem holds the whole
 * mapping as one string switch, and the static GetItem overload reaches that same mapping through
 * the factory instance kept on FactoryManager, so both entry points give the same result for the
 * same arguments. The factory declares no fields, so calls do not depend on each other or on their
 * order, and each call returns a new, independent holder.
 */
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Interior;
using Assets.Scripts.Models.Items.Resource;


namespace Assets.Scripts.Models {
	/// <summary>
	/// The class keeps no state, so any instance maps ids the same way. The static overload depends
	/// on the instance exposed as FactoryManager.ItemHolderFactory.
	/// </summary>
	public class ItemHolderFactory {
		/// <summary>
		/// Looks up itemId in the switch below and, on a match, builds one new item object and
		/// wraps it with amount in an ItemHolder. amount is forwarded without any check, so zero,
		/// negative or very large values reach ItemHolder unchanged. currentDurability is forwarded
		/// only to constructors that take it and is ignored for every other id. For example,
		/// GetItem("Wood", 50) yields a holder of a WoodResource with amount 50, while
		/// GetItem("Bow", 1, 30) yields a holder of a Bow built with 30.
		/// </summary>
		public ItemHolder GetItem(string itemId, int amount, int currentDurability = -1) {
			// Starts as null and stays null when no case matches, because the switch has no
			// default branch. An unknown id therefore produces null, not an exception.
			ItemHolder itemHolder = null;
			// A C# string switch compares ordinally and case-sensitively, so ids must match
			// exactly as written, spaces and spelling included. "Wood Plank" and "Stone Wall"
			// carry spaces, while "StoneWallWindow" and "GlassCeiling" do not, and "stone" would
			// not match "Stone". A null itemId matches no case and also gives null.
			switch (itemId) {
				// Hand tools and firearms receive currentDurability, so a caller can rebuild one
				// with a chosen durability. With the default -1, what that value means is left to
				// each item's constructor.
				case "Metal Hatchet":
					itemHolder = new ItemHolder(new Items.Weapon.MetalHatchetItem(currentDurability), amount);
					break;
				case "Stone Hatchet":
					itemHolder = new ItemHolder(new Items.Weapon.StoneHatchetItem(currentDurability), amount);
					break;
				case "Pick":
					itemHolder = new ItemHolder(new Items.Weapon.Pick(currentDurability), amount);
					break;
				case "StonePick":
					itemHolder = new ItemHolder(new Items.Weapon.StonePick(currentDurability), amount);
					break;
				case "Hammer":
					itemHolder = new ItemHolder(new Items.Weapon.HammerItem(currentDurability), amount);
					break;
				case "Sledgehammer":
					itemHolder = new ItemHolder(new Items.Weapon.SledgehammerItem(currentDurability), amount);
					break;
				case "Bow":
					itemHolder = new ItemHolder(new Items.Weapon.Bow(currentDurability), amount);
					break;
				// Arrow, SmallBolt, the ammo types, Grenade, C4 and Tripwire are built without a
				// durability argument. For these ids currentDurability has no effect, and only
				// amount sets the stack size.
				case "Arrow":
					itemHolder = new ItemHolder(new Items.Weapon.Arrow(), amount);
					break;
				case "SmallCorssbow":
					itemHolder = new ItemHolder(new Items.Weapon.SmallCrossbow(currentDurability), amount);
					break;
				case "SmallBolt":
					itemHolder = new ItemHolder(new Items.Weapon.SmallBolt(), amount);
					break;
				case "Machete":
					itemHolder = new ItemHolder(new Items.Weapon.Machete(currentDurability), amount);
					break;
				case "Crowbar":
					itemHolder = new ItemHolder(new Items.Weapon.Crowbar(currentDurability), amount);
					break;
				case "Bayonet":
					itemHolder = new ItemHolder(new Items.Weapon.Bayonet(currentDurability), amount);
					break;
				case "Small Stone Hatchet":
					itemHolder = new ItemHolder(new Items.Weapon.SmallStoneHatchet(currentDurability), amount);
					break;
				case "Colt":
					itemHolder = new ItemHolder(new Items.Weapon.Colt(currentDurability), amount);
					break;
				// "ColtAmmo" and "Colt patron" both produce Ammo45Acp, so either string yields the
				// same kind of item. Dropping one of these cases would make that id return null,
				// even though the other still works.
				case "ColtAmmo":
					itemHolder = new ItemHolder(new Items.Weapon.Ammo45Acp(), amount);
					break;
				case "Colt patron":
					itemHolder = new ItemHolder(new Items.Weapon.Ammo45Acp(), amount);
					break;
				case "ColtAmmoTitanium":
					itemHolder = new ItemHolder(new Items.Weapon.Ammo45ACPTitanium(), amount);
					break;
				case "Carbine":
					itemHolder = new ItemHolder(new Items.Weapon.Carabine(currentDurability), amount);
					break;
				case "CarbineAmmo":
					itemHolder = new ItemHolder(new Items.Weapon.CarabineAmmo(), amount);
					break;
				case "Luger":
					itemHolder = new ItemHolder(new Items.Weapon.Luger(currentDurability), amount);
					break;
				case "LugerAmmo":
					itemHolder = new ItemHolder(new Items.Weapon.LugerAmmo(), amount);
					break;
				case "Mp44":
					itemHolder = new ItemHolder(new Items.Weapon.Mp44(currentDurability), amount);
					break;
				case "Mp44Ammo":
					itemHolder = new ItemHolder(new Items.Weapon.Mp44Ammo(), amount);
					break;
				case "Sten":
					itemHolder = new ItemHolder(new Items.Weapon.Sten(currentDurability), amount);
					break;
				case "StenAmmo":
					itemHolder = new ItemHolder(new Items.Weapon.StenAmmo(), amount);
					break;
				case "Grenade":
					itemHolder = new ItemHolder(new Items.Weapon.Grenade(), amount);
					break;
				case "C4":
					itemHolder = new ItemHolder(new Items.Weapon.C4(), amount);
					break;
				case "Tripwire":
					itemHolder = new ItemHolder(new Items.Weapon.Tripwire(), amount);
					break;
				// The two backpacks take no durability. Every cap, vest, pants, boots, armor and
				// helmet case below does pass currentDurability.
				case "MediumBackpack":
					itemHolder = new ItemHolder(new Items.Сlothing.Backpacks.MediumBackpack(), amount);
					break;
				case "BigBackpack":
					itemHolder = new ItemHolder(new Items.Сlothing.Backpacks.BigBackpack(), amount);
					break;
				case "Cap":
					itemHolder = new ItemHolder(new Items.Сlothing.Cap(currentDurability), amount);
					break;
				case "Vest":
					itemHolder = new ItemHolder(new Items.Сlothing.Vest(currentDurability), amount);
					break;
				case "Pants":
					itemHolder = new ItemHolder(new Items.Сlothing.Pants(currentDurability), amount);
					break;
				case "Boots":
					itemHolder = new ItemHolder(new Items.Сlothing.Boots(currentDurability), amount);
					break;
				case "LeatherCap":
					itemHolder = new ItemHolder(new Items.Сlothing.LeatherCap(currentDurability), amount);
					break;
				case "LeatherVest":
					itemHolder = new ItemHolder(new Items.Сlothing.LeatherVest(currentDurability), amount);
					break;
				case "LeatherPants":
					itemHolder = new ItemHolder(new Items.Сlothing.LeatherPants(currentDurability), amount);
					break;
				case "LeatherBoots":
					itemHolder = new ItemHolder(new Items.Сlothing.LeatherBoots(currentDurability), amount);
					break;
				case "MetalArmor":
					itemHolder = new ItemHolder(new Items.Сlothing.MetalArmor(currentDurability), amount);
					break;
				case "MetalHelmet":
					itemHolder = new ItemHolder(new Items.Сlothing.MetalHelmet(currentDurability), amount);
					break;
				case "TitaniumArmor":
					itemHolder = new ItemHolder(new Items.Сlothing.TitaniumArmor(currentDurability), amount);
					break;
				case "TitaniumHelmet":
					itemHolder = new ItemHolder(new Items.Сlothing.TitaniumHelmet(currentDurability), amount);
					break;
				// Raw and processed materials map one id to one resource class each. None of them
				// take a durability argument, so currentDurability is dropped here.
				case "Wood":
					itemHolder = new ItemHolder(new WoodResource(), amount);
					break;
				case "Stone":
					itemHolder = new ItemHolder(new StoneResource(), amount);
					break;
				case "MetalOre":
					itemHolder = new ItemHolder(new MetalOre(), amount);
					break;
				case "SulfurOre":
					itemHolder = new ItemHolder(new SulfurOre(), amount);
					break;
				case "MetalFragment":
					itemHolder = new ItemHolder(new MetalFragment(), amount);
					break;
				case "Sulfur":
					itemHolder = new ItemHolder(new Sulfur(), amount);
					break;
				case "Coal":
					itemHolder = new ItemHolder(new Coal(), amount);
					break;
				case "Jir":
					itemHolder = new ItemHolder(new Jir(), amount);
					break;
				case "Wood Plank":
					itemHolder = new ItemHolder(new WoodPlankItem(), amount);
					break;
				case "Cobblestone":
					itemHolder = new ItemHolder(new CobblestoneItem(), amount);
					break;
				case "Brick":
					itemHolder = new ItemHolder(new Brick(), amount);
					break;
				case "Cloth":
					itemHolder = new ItemHolder(new Cloth(), amount);
					break;
				case "Leather":
					itemHolder = new ItemHolder(new Leather(), amount);
					break;
				case "GlassFragment":
					itemHolder = new ItemHolder(new GlassFragment(), amount);
					break;
				case "GunPowder":
					itemHolder = new ItemHolder(new GunPowder(), amount);
					break;
				case "SandResource":
					itemHolder = new ItemHolder(new SandResource(), amount);
					break;
				case "ClayResource":
					itemHolder = new ItemHolder(new ClayResource(), amount);
					break;
				case "Titanium":
					itemHolder = new ItemHolder(new Titanium(), amount);
					break;
				case "TitaniumOre":
					itemHolder = new ItemHolder(new TitaniumOre(), amount);
					break;
				case "Fiber":
					itemHolder = new ItemHolder(new Fiber(), amount);
					break;
				case "Rope":
					itemHolder = new ItemHolder(new Rope(), amount);
					break;
				case "Manure":
					itemHolder = new ItemHolder(new Manure(), amount);
					break;
				// Recipe ids are kept apart from the ids of the things they are named after. "Bed
				// Recipe" builds a BedRecipe, while "Bed" further down builds a BedItem, so
				// changing one key does not affect the other.
				case "Bed Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Furniture.BedRecipe(), amount);
					break;
				case "Room Devider Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Furniture.RoomDividerCupboardRecipe(), amount);
					break;
				case "Closed Cupboard Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Furniture.ClosedCupboardRecipe(), amount);
					break;
				case "Office Desk Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Furniture.OfficeDeskRecipe(), amount);
					break;
				case "Dinner Desk Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Furniture.DinnerDeskRecipe(), amount);
					break;
				case "Wilson Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.WilsonRecipe(), amount);
					break;
				case "MetalHatchetRecipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.MetalHatchetRecipe(), amount);
					break;
				case "Hammer Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.HammerRecipe(), amount);
					break;
				case "Sledgehammer Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.SledgehammerRecipe(), amount);
					break;
				case "OldRugRecipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.OldRugRecipe(), amount);
					break;
				case "BearRugRecipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.BearRugRecipe(), amount);
					break;
				case "ZebraRugRecipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.ZebraRugRecipe(), amount);
					break;
				case "Sheep Rug Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.SheepRugRecipe(), amount);
					break;
				case "Coffee Rug Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.CoffeeRugRecipe(), amount);
					break;
				case "Square Rug Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.SquareRugRecipe(), amount);
					break;
				case "Cyrcle Rug Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.CyrcleRugRecipe(), amount);
					break;
				case "Childhood Rug Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.ChildhoodRugRecipe(), amount);
					break;
				case "Traditional Rug Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.TraditionalRugRecipe(), amount);
					break;
				case "Modern Rug Recipe":
					itemHolder = new ItemHolder(new Items.Recipes.Rugs.ModernRugRecipe(), amount);
					break;
				case "Wilson":
					itemHolder = new ItemHolder(new Wilson(), amount);
					break;
				case "SlotMachine":
					itemHolder = new ItemHolder(new SlotMachine(), amount);
					break;
				// Furniture keys often differ in form from the matching recipe keys. For example,
				// "CupboardClosed" builds ClosedCupboardItem, while the recipe key is "Closed
				// Cupboard Recipe". Callers must use the exact key for the form they want.
				case "Bed":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.BedItem(), amount);
					break;
				case "CupboardRoomDivider":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.RoomDividerCupboardItem(), amount);
					break;
				case "CupboardClosed":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.ClosedCupboardItem(), amount);
					break;
				case "OfficeDesk":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.OfficeDeskItem(), amount);
					break;
				case "DinnerDesk":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.DinnerDeskItem(), amount);
					break;
				case "Workbench":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.WorkbenchItem(), amount);
					break;
				case "Oil Lamp":
					itemHolder = new ItemHolder(new OilLamp(), amount);
					break;
				case "CoffeeTable":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.CoffeeTable(), amount);
					break;
				case "KitchenTable":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.KitchenTable(), amount);
					break;
				case "Sofa":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.Sofa(), amount);
					break;
				case "Chair":
					itemHolder = new ItemHolder(new Items.Interior.Furniture.Chair(), amount);
					break;
				case "Old Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.OldRug(), amount);
					break;
				case "Bear Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.BearRug(), amount);
					break;
				case "Zebra Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.ZebraRug(), amount);
					break;
				case "Sheep Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.SheepRug(), amount);
					break;
				case "Coffee Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.CoffeeRug(), amount);
					break;
				case "Square Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.SquareRug(), amount);
					break;
				case "Cyrcle Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.CyrcleRug(), amount);
					break;
				case "Childhood Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.ChildhoodRug(), amount);
					break;
				case "Traditional Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.TraditionalRug(), amount);
					break;
				case "Modern Rug":
					itemHolder = new ItemHolder(new Items.Interior.Rugs.ModernRug(), amount);
					break;
				// Food and drink items are built without durability. Several keys differ from
				// their class names: "Fish Canned Food" builds CannedFood, "Empty Bottled Water"
				// builds EmptyBottleWater and "FishGrilled" builds GrilledFish. The key, not the
				// class name, is what callers pass.
				case "Bottled Water":
					itemHolder = new ItemHolder(new BottledWater(),amount);
					break;
				case "Empty Bottled Water":
					itemHolder = new ItemHolder(new EmptyBottleWater(), amount);
					break;
				case "Fish Canned Food":
					itemHolder = new ItemHolder(new CannedFood(),amount);
					break;
				case "Meat":
					itemHolder = new ItemHolder(new Meat(),amount);
					break;
				case "Meat Grilled":
					itemHolder = new ItemHolder(new MeatGrilled(),amount);
					break;
				case "Fish":
					itemHolder = new ItemHolder(new Fish(),amount);
					break;
				case "FishGrilled":
					itemHolder = new ItemHolder(new GrilledFish(),amount);
					break;
				case "CoffeePack":
					itemHolder = new ItemHolder(new CoffeePack(), amount);
					break;
				case "Mushroom":
					itemHolder = new ItemHolder(new Mushroom(),amount);
					break;
				case "Toadstool":
					itemHolder = new ItemHolder(new Toadstool(),amount);
					break;
				case "Berry":
					itemHolder = new ItemHolder(new Berry(),amount);
					break;
				case "Coconut":
					itemHolder = new ItemHolder(new Coconut(),amount);
					break;
				// Seed ids pass currentDurability, but the produce ids next to them do not. For
				// example, "SeedCorn" uses it, while "EarCorn" and "Popcorn" ignore it.
				case "Seed":
					itemHolder = new ItemHolder(new Items.Seedling.Sunflower.Seed(currentDurability), amount);
					break;
				case "GrilledSeed":
					itemHolder = new ItemHolder(new Items.Seedling.Sunflower.GrilledSeed(), amount);
					break;
				case "Sunflower":
					itemHolder = new ItemHolder(new Items.Seedling.Sunflower.Sunflower(),amount);
					break;
				case "SeedCorn":
					itemHolder = new ItemHolder(new Items.Seedling.Corn.SeedCorn(currentDurability), amount);
					break;
				case "EarCorn":
					itemHolder = new ItemHolder(new Items.Seedling.Corn.EarCorn(),amount);
					break;
				case "Popcorn":
					itemHolder = new ItemHolder(new Items.Seedling.Corn.Popcorn(), amount);
					break;
				case "SeedCarrot":
					itemHolder = new ItemHolder(new Items.Seedling.Carrot.SeedCarrot(currentDurability),amount);
					break;
				case "Carrot":
					itemHolder = new ItemHolder(new Items.Seedling.Carrot.Carrot(),amount);
					break;
				case "SeedAloeVera":
					itemHolder = new ItemHolder(new Items.Seedling.AloeVera.SeedAloeVera(currentDurability), amount);
					break;
				case "AloeVera":
					itemHolder = new ItemHolder(new Items.Seedling.AloeVera.AloeVera(), amount);
					break;
				// Building parts come in wood, glass, stone and brick families whose keys mix
				// spaced and joined forms, such as "Stone Wall Door" versus "BrickWallDoor". None
				// of these constructors take durability.
				case "Shelter":
					itemHolder = new ItemHolder(new Shelter(), amount);
					break;
				case "Bench":
					itemHolder = new ItemHolder(new Bench(), amount);
					break;
				case "StreetStairs":
					itemHolder = new ItemHolder(new StreetStairs(), amount);
					break;
				case "Wood Foundation":
					itemHolder = new ItemHolder(new WoodFoundation(), amount);
					break;
				case "Wood Wall":
					itemHolder = new ItemHolder(new WoodWall(), amount);
					break;
				case "Wood Wall Window":
					itemHolder = new ItemHolder(new WoodWallWindow(), amount);
					break;
				case "Wood Wall Door":
					itemHolder = new ItemHolder(new WoodWallDoor(), amount);
					break;
				case "Wood Ceiling":
					itemHolder = new ItemHolder(new WoodCeiling(), amount);
					break;
				case "Wood Pillar":
					itemHolder = new ItemHolder(new WoodPillar(), amount);
					break;
				case "Wooden Stairs":
					itemHolder = new ItemHolder(new WoodenStairs(), amount);
					break;
				case "Glass Window Wall":
					itemHolder = new ItemHolder(new GlassWindowWall(), amount);
					break;
				case "GlassCeiling":
					itemHolder = new ItemHolder(new GlassCeiling(), amount);
					break;
				case "GlassStairs":
					itemHolder = new ItemHolder(new GlassStairs(), amount);
					break;
				case "Stone Wall":
					itemHolder = new ItemHolder(new StoneWall(), amount);
					break;
				case "Stone Foundation":
					itemHolder = new ItemHolder(new StoneFoundation(), amount);
					break;
				case "Stone Wall Door":
					itemHolder = new ItemHolder(new StoneWallDoor(), amount);
					break;
				case "StoneWallWindow":
					itemHolder = new ItemHolder(new StoneWallWindow(), amount);
					break;
				case "StoneCeiling":
					itemHolder = new ItemHolder(new StoneCeiling(), amount);
					break;
				case "StoneStairs":
					itemHolder = new ItemHolder(new StoneStairs(), amount);
					break;
				case "BrickCeiling":
					itemHolder = new ItemHolder(new BrickCeiling(), amount);
					break;
				case "BrickFoundation":
					itemHolder = new ItemHolder(new BrickFoundation(), amount);
					break;
				case "BrickStairs":
					itemHolder = new ItemHolder(new BrickStairs(), amount);
					break;
				case "BrickWall":
					itemHolder = new ItemHolder(new BrickWall(), amount);
					break;
				case "BrickWallDoor":
					itemHolder = new ItemHolder(new BrickWallDoor(), amount);
					break;
				case "BrickWallWindow":
					itemHolder = new ItemHolder(new BrickWallWindow(), amount);
					break;
				// The medical, utility and placeable items from here down ignore
				// currentDurability. The exceptions are Torch and the Pig and Huskies items at the
				// end, whose constructors take it.
				case "Bandage":
					itemHolder = new ItemHolder(new Bandage(), amount);
					break;
				case "Camp Fire":
					itemHolder = new ItemHolder(new CampFireItem(), amount);
					break;
				case "Furnace":
					itemHolder = new ItemHolder(new FurnaceItem(), amount);
					break;
				case "Fence":
					itemHolder = new ItemHolder(new FenceItem(), amount);
					break;
				case "Inventory Box":
					itemHolder = new ItemHolder(new InventoryBoxItem(), amount);
					break;
				case "MedKit Small":
					itemHolder = new ItemHolder(new MedKitSmall(), amount);
					break;
				case "MedKit Medium":
					itemHolder = new ItemHolder(new MedKitMedium(), amount);
					break;
				case "MedKit Large":
					itemHolder = new ItemHolder(new MedKitLarge(), amount);
					break;
				case "Well":
					itemHolder = new ItemHolder(new Well(), amount);
					break;
				case "Meds":
					itemHolder = new ItemHolder(new Meds(), amount);
					break;
				case "Torch":
					itemHolder = new ItemHolder(new TorchItem(currentDurability), amount);
					break;
				case "Raft":
					itemHolder = new ItemHolder(new RaftItem(),amount);
					break;
				case "Fishrod":
					itemHolder = new ItemHolder(new Fishrod(), amount);
					break;
				case "Fishtrap":
					itemHolder = new ItemHolder(new Fishtrap(), amount);
					break;
				case "GardenBed":
					itemHolder = new ItemHolder(new GardenBed(), amount);
					break;
				// These two types live in Items.Other, which is not among the using directives, so
				// they are named by their qualified path.
				case "Mystical crystal":
					itemHolder = new ItemHolder(new Items.Other.MysticalCrystal(), amount);
					break;
				case "CameraItem":
					itemHolder = new ItemHolder(new Items.Other.CameraItem(), amount);
					break;
				case "Pigsty":
					itemHolder = new ItemHolder(new Pigsty(), amount);
					break;
				// Pig and Huskies forward currentDurability as the tools do. They spell out full
				// namespaces because Farm and Pets are not imported at the top.
				case "Pig":
					itemHolder = new ItemHolder(new Assets.Scripts.Models.Items.Farm.PigItem(currentDurability), amount);
					break;
				case "Huskies":
					itemHolder = new ItemHolder(new Assets.Scripts.Models.Items.Pets.HuskiesItem(currentDurability), amount);
					break;
			}

			// Returns the holder built by the matching case, or null when itemId matched nothing.
			// Callers need to test for null before using the result.
			return itemHolder;
		}

		/// <summary>
		/// The same factory called on the type, ItemHolderFactory.GetItem(...), as several files do;
		/// the in modifier only tells it apart from the instance method.
		/// </summary>
		public static ItemHolder GetItem(string itemId, int amount, in int currentDurability = -1) {
			// Forwards the arguments unchanged to the instance method on
			// FactoryManager.ItemHolderFactory. The call goes through an instance and passes
			// currentDurability without the in keyword, so overload resolution picks the by-value
			// instance method and this method does not call itself. If that property is null, the
			// call throws a NullReferenceException. Otherwise the mapping and the null-on-unknown
			// result are the same as for the instance method.
			return FactoryManager.ItemHolderFactory.GetItem(itemId, amount, currentDurability);
		}
	}
}
