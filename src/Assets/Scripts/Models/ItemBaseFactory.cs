/*
 * Turns a string item id into a newly built ItemBase of the concrete type that the id names. The
 * instance GetItem holds the whole table as one switch on the id. A matching label constructs one
 * object and breaks out. An id that matches no label, null included, leaves the result null for
 * the caller to handle. The static GetItem, told apart by its in parameter, forwards the id to the
 * object exposed as FactoryManager.ItemBaseFactory and returns that result unchanged. The class
 * has no fields, so calls share no state and may run in any order.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Interior;
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Interior.Rugs;
using Assets.Scripts.Models.Items.Pets;
using Assets.Scripts.Models.Items.Recipes;
using Assets.Scripts.Models.Items.Recipes.Furniture;
using Assets.Scripts.Models.Items.Recipes.Rugs;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Seedling.AloeVera;
using Assets.Scripts.Models.Items.Seedling.Carrot;
using Assets.Scripts.Models.Items.Seedling.Corn;
using Assets.Scripts.Models.Items.Seedling.Sunflower;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.Items.Сlothing;
using Backpacks = Assets.Scripts.Models.Items.Сlothing.Backpacks;
using Assets.Scripts.Models.Items.Farm;
using Assets.Scripts.Models.Items.Other;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Holds no cache or registry, so the only way to add, rename or remove an item id is to edit
    /// the switch labels in GetItem below.
    /// </summary>
    public class ItemBaseFactory
    {
        /// <summary>
        /// Maps one id to one new object. Matching is exact, and each call builds a separate
        /// instance even for the same id. Two calls with "Wood" give two distinct WoodResource
        /// objects, and changing one never shows in the other. The result is typed as ItemBase, so
        /// callers that need the concrete type must cast or test it.
        /// </summary>
        public ItemBase GetItem(string itemId)
        {
            // Starts as null so that an id with no matching label, including a null itemId, falls
            // through the switch and comes back as null; a null string matches no string case
            // label.
            ItemBase item = null;
            {
                // String case labels compare ordinally and case-sensitively with no trimming, so
                // "Metal Hatchet" matches but "metal hatchet" or "Metal Hatchet " does not and
                // yields null. C# rejects two identical case labels, so a new id that repeats an
                // existing one will not compile. The order of the cases has no effect on which one
                // matches.
                switch (itemId)
                {
                    // Spaced ids such as this one sit beside unspaced ones like "StonePick"
                    // further down. No single naming rule holds across the table, so an id must be
                    // copied exactly as it is written in its label.
                    case  "Metal Hatchet":
                        item = new MetalHatchetItem();
                        
                        break;                    
                    case  "Stone Hatchet":
                        item = new StoneHatchetItem();
                        
                        break;                    
                    // "Pick" and "StonePick" are separate ids that build different types; a caller
                    // passing "Stone Pick" with a space gets null.
                    case  "Pick":
                        item = new Pick();
                        
                        break;                    
                    case  "StonePick":
                        item = new StonePick();
                        
                        break;                    
                    // The tool ids "Hammer" and "Sledgehammer" differ from the ids "Hammer Recipe"
                    // and "Sledgehammer Recipe" further down, which build recipe objects rather
                    // than the tools.
                    case  "Hammer":
                        item = new HammerItem();
                        
                        break;                    
                    case  "Sledgehammer":
                        item = new SledgehammerItem();
                        
                        break;                    
                    case  "Bow":
                        // The fully qualified name binds this to the Bow type in the Weapon
                        // namespace, whatever same-named types the other imported namespaces
                        // declare. The same holds for each of the other fully qualified
                        // constructions in this switch.
                        item = new Assets.Scripts.Models.Items.Weapon.Bow();
                        
                        break;                    
                    case  "Arrow":
                        item = new Assets.Scripts.Models.Items.Weapon.Arrow();
                        
                        break;                    
                    // The label and the type name are spelled differently, so this case is found
                    // by searching for the literal "SmallCorssbow", not for SmallCrossbow.
                    case  "SmallCorssbow":
                        item = new SmallCrossbow();
                        
                        break;                    
                    case  "SmallBolt":
                        item = new SmallBolt();
                        
                        break;                    
                    case  "Machete":
                        item = new Machete();
                        
                        break;                    
                    case  "Crowbar":
                        item = new Crowbar();
                        
                        break;                    
                    case  "Bayonet":
                        item = new Assets.Scripts.Models.Items.Weapon.Bayonet();
                        
                        break;                    
                    case  "Small Stone Hatchet":
                        item = new SmallStoneHatchet();
                        
                        break;                    
                    // Each gun id from here to "StenAmmo" is followed by the id of its own
                    // ammunition type, so a weapon and its rounds are two separate items created
                    // through two separate ids.
                    case  "Colt":
                        item = new Colt();
                        
                        break;                    
                    // Two ids, "Colt patron" and "ColtAmmo", both build Ammo45Acp, so either
                    // string yields the same kind of object; removing one label leaves the other
                    // still working.
                    case  "Colt patron":
                        item = new Ammo45Acp();
                        
                        break;                    
                    case  "ColtAmmo":
                        item = new Ammo45Acp();
                        
                        break;                    
                    // Builds a type distinct from Ammo45Acp, reached only through this one id.
                    case  "ColtAmmoTitanium":
                        item = new Ammo45ACPTitanium();
                        
                        break;                    
                    // "Carbine" and "CarbineAmmo" build Carabine and CarabineAmmo, another place
                    // where the id spelling and the class name differ.
                    case  "Carbine":
                        item = new Carabine();
                        
                        break;                    
                    case  "CarbineAmmo":
                        item = new CarabineAmmo();
                        
                        break;                    
                    case  "Luger":
                        item = new Luger();
                        
                        break;                    
                    case  "LugerAmmo":
                        item = new LugerAmmo();
                        
                        break;                    
                    case  "Mp44":
                        item = new Mp44();
                        
                        break;                    
                    case  "Mp44Ammo":
                        item = new Mp44Ammo();
                        
                        break;                    
                    case  "Sten":
                        item = new Sten();
                        
                        break;                    
                    case  "StenAmmo":
                        item = new StenAmmo();
                        
                        break;                    
                    // These three ids each build their own type and have no paired ammunition id.
                    case  "Grenade":
                        item = new Grenade();
                        
                        break;                    
                    case  "C4":
                        item = new C4();
                        
                        break;                    
                    case  "Tripwire":
                        item = new Tripwire();
                        
                        break;                    
                    case  "MediumBackpack":
                        // Backpacks is the alias set among the using directives, so these two
                        // types come from that aliased namespace rather than from plain name
                        // lookup.
                        item = new Backpacks.MediumBackpack();
                        
                        break;                    
                    case  "BigBackpack":
                        item = new Backpacks.BigBackpack();
                        
                        break;                    
                    // Four plain clothing ids are followed by their Leather counterparts. Each is
                    // a separate type, so "Cap" and "LeatherCap" never produce the same object
                    // type.
                    case  "Cap":
                        item = new Cap();
                        
                        break;                    
                    case  "Vest":
                        item = new Vest();
                        
                        break;                    
                    case  "Pants":
                        item = new Pants();
                        
                        break;                    
                    case  "Boots":
                        item = new Boots();
                        
                        break;                    
                    case  "LeatherCap":
                        item = new LeatherCap();
                        
                        break;                    
                    case  "LeatherVest":
                        item = new LeatherVest();
                        
                        break;                    
                    case  "LeatherPants":
                        item = new LeatherPants();
                        
                        break;                    
                    case  "LeatherBoots":
                        item = new LeatherBoots();
                        
                        break;                    
                    // Metal and Titanium armor come in body and helmet pairs, each under its own
                    // id.
                    case  "MetalArmor":
                        item = new MetalArmor();
                        
                        break;                    
                    case  "MetalHelmet":
                        item = new MetalHelmet();
                        
                        break;                    
                    case  "TitaniumArmor":
                        item = new TitaniumArmor();
                        
                        break;                    
                    case  "TitaniumHelmet":
                        item = new TitaniumHelmet();
                        
                        break;                    
                    // The resource ids drop the class suffix here: "Wood" builds WoodResource and
                    // "Stone" builds StoneResource. By contrast, "SandResource" and "ClayResource"
                    // further down keep the suffix in the id itself.
                    case  "Wood":
                        item = new WoodResource();
                        
                        break;                    
                    case  "Stone":
                        item = new StoneResource();
                        
                        break;                    
                    case  "MetalOre":
                        item = new MetalOre();
                        
                        break;                    
                    case  "SulfurOre":
                        item = new SulfurOre();
                        
                        break;                    
                    case  "MetalFragment":
                        item = new MetalFragment();
                        
                        break;                    
                    case  "Sulfur":
                        item = new Sulfur();
                        
                        break;                    
                    case  "Coal":
                        item = new Coal();
                        
                        break;                    
                    case  "Jir":
                        item = new Jir();
                        
                        break;                    
                    // "Wood Plank" and "Cobblestone" build types ending in Item, a suffix the ids
                    // do not carry.
                    case  "Wood Plank":
                        item = new WoodPlankItem();
                        
                        break;                    
                    case  "Cobblestone":
                        item = new CobblestoneItem();
                        
                        break;                    
                    case  "Brick":
                        // Qualified to bind the Resource namespace's Brick, which is separate from
                        // the brick building pieces constructed near the end of the switch.
                        item = new Assets.Scripts.Models.Items.Resource.Brick();
                        
                        break;                    
                    case  "Cloth":
                        item = new Cloth();
                        
                        break;                    
                    case  "Leather":
                        item = new Leather();
                        
                        break;                    
                    case  "GlassFragment":
                        item = new GlassFragment();
                        
                        break;                    
                    case  "GunPowder":
                        item = new GunPowder();
                        
                        break;                    
                    case  "SandResource":
                        item = new SandResource();
                        
                        break;                    
                    case  "ClayResource":
                        item = new ClayResource();
                        
                        break;                    
                    // TitaniumOre and Titanium are two ids and two types, so the ore and the metal
                    // are never interchangeable through this factory.
                    case  "TitaniumOre":
                        item = new TitaniumOre();
                        break;                    
                    case  "Titanium":
                        item = new Titanium();
                        break;                    
                    case  "Rope":
                        item = new Rope();
                        
                        break;                    
                    case  "Fiber":
                        item = new Fiber();
                        
                        break;                    
                    case  "Manure":
                        item = new Manure();
                        
                        break;                    
                    // Recipe ids start here, and each names its own recipe type separate from the
                    // item it relates to. For example, "Bed Recipe" builds BedRecipe, while "Bed"
                    // further down builds BedItem.
                    case  "Bed Recipe":
                        item = new BedRecipe();
                        
                        break;                    
                    // The label is spelled "Devider" while the type is RoomDividerCupboardRecipe,
                    // and the matching furniture piece uses yet another id, "CupboardRoomDivider".
                    case  "Room Devider Recipe":
                        item = new RoomDividerCupboardRecipe();
                        
                        break;                    
                    case  "Closed Cupboard Recipe":
                        item = new ClosedCupboardRecipe();
                        
                        break;                    
                    case  "Office Desk Recipe":
                        item = new OfficeDeskRecipe();
                        
                        break;                    
                    case  "Dinner Desk Recipe":
                        item = new DinnerDeskRecipe();
                        
                        break;                    
                    case  "Wilson Recipe":
                        item = new WilsonRecipe();
                        
                        break;                    
                    // Unlike its neighbours, this recipe id has no spaces, so "Metal Hatchet
                    // Recipe" yields null.
                    case  "MetalHatchetRecipe":
                        item = new MetalHatchetRecipe();
                        
                        break;                    
                    case  "Hammer Recipe":
                        item = new HammerRecipe();
                        
                        break;                    
                    case  "Sledgehammer Recipe":
                        item = new SledgehammerRecipe();
                        
                        break;                    
                    // Rug recipe ids mix two styles: the first three run together, as in
                    // "OldRugRecipe", and the rest are spaced, as in "Sheep Rug Recipe". Each must
                    // be passed exactly as labelled.
                    case  "OldRugRecipe":
                        item = new OldRugRecipe();
                        
                        break;                    
                    case  "BearRugRecipe":
                        item = new BearRugRecipe();
                        
                        break;                    
                    case  "ZebraRugRecipe":
                        item = new ZebraRugRecipe();
                        
                        break;                    
                    case  "Sheep Rug Recipe":
                        item = new SheepRugRecipe();
                        
                        break;                    
                    case  "Coffee Rug Recipe":
                        item = new CoffeeRugRecipe();
                        
                        break;                    
                    case  "Square Rug Recipe":
                        item = new SquareRugRecipe();
                        
                        break;                    
                    // "Cyrcle" is spelled the same way in the recipe id, the rug id and both type
                    // names, so all of them must keep that spelling together.
                    case  "Cyrcle Rug Recipe":
                        item = new CyrcleRugRecipe();
                        
                        break;                    
                    case  "Childhood Rug Recipe":
                        item = new ChildhoodRugRecipe();
                        
                        break;                    
                    case  "Traditional Rug Recipe":
                        item = new TraditionalRugRecipe();
                        
                        break;                    
                    case  "Modern Rug Recipe":
                        item = new ModernRugRecipe();
                        
                        break;                    
                    // "Wilson" builds the object itself, while "Wilson Recipe" above builds its
                    // recipe.
                    case  "Wilson":
                        item = new Wilson();
                        
                        break;                    
                    case  "SlotMachine":
                        item = new SlotMachine();
                        
                        break;                    
                    // Placeable furniture ids start here. Several carry no Item suffix while their
                    // types do, as with "Bed" building BedItem and "Workbench" building
                    // WorkbenchItem.
                    case  "Bed":
                        item = new BedItem();
                        
                        break;                    
                    // These cupboard ids put the noun first, as in "CupboardClosed", which
                    // reverses the order in the type names ClosedCupboardItem and
                    // RoomDividerCupboardItem and in the recipe ids.
                    case  "CupboardRoomDivider":
                        item = new RoomDividerCupboardItem();
                        
                        break;                    
                    case  "CupboardClosed":
                        item = new ClosedCupboardItem();
                        
                        break;                    
                    case  "OfficeDesk":
                        item = new OfficeDeskItem();
                        
                        break;                    
                    case  "DinnerDesk":
                        item = new DinnerDeskItem();
                        
                        break;                    
                    case  "Workbench":
                        item = new WorkbenchItem();
                        
                        break;                    
                    case  "Oil Lamp":
                        item = new OilLamp();
                        
                        break;                    
                    case  "CoffeeTable":
                        item = new CoffeeTable();
                        
                        break;                    
                    case  "KitchenTable":
                        item = new KitchenTable();
                        
                        break;                    
                    case  "Sofa":
                        item = new Sofa();
                        
                        break;                    
                    case  "Chair":
                        item = new Chair();
                        
                        break;                    
                    // Finished rug ids are spaced. For the first three rugs this does not match
                    // the style of their recipe ids, so "Old Rug" pairs with "OldRugRecipe".
                    case  "Old Rug":
                        item = new Assets.Scripts.Models.Items.Interior.Rugs.OldRug();
                        
                        break;                    
                    case  "Bear Rug":
                        item = new BearRug();
                        
                        break;                    
                    case  "Zebra Rug":
                        item = new ZebraRug();
                        
                        break;                    
                    case  "Sheep Rug":
                        item = new SheepRug();
                        
                        break;                    
                    case  "Coffee Rug":
                        item = new Assets.Scripts.Models.Items.Interior.Rugs.CoffeeRug();
                        
                        break;                    
                    case  "Square Rug":
                        item = new SquareRug();
                        
                        break;                    
                    case  "Cyrcle Rug":
                        item = new Assets.Scripts.Models.Items.Interior.Rugs.CyrcleRug();
                        
                        break;                    
                    case  "Childhood Rug":
                        item = new ChildhoodRug();
                        
                        break;                    
                    case  "Traditional Rug":
                        item = new Assets.Scripts.Models.Items.Interior.Rugs.TraditionalRug();
                        
                        break;                    
                    case  "Modern Rug":
                        item = new ModernRug();
                        
                        break;                    
                    // Food ids begin here, and several types are fully qualified to bind the Food
                    // namespace's version.
                    case  "Bottled Water":
                        item = new Assets.Scripts.Models.Items.Food.BottledWater();
                        
                        break;                    
                    // "Empty Bottled Water" builds EmptyBottleWater, whose name lacks the "d", so
                    // search by the label to find this case.
                    case  "Empty Bottled Water":
                        item = new EmptyBottleWater();
                        
                        break;                    
                    // The id names fish, but the type is CannedFood, and no other id here builds
                    // CannedFood.
                    case  "Fish Canned Food":
                        item = new CannedFood();
                        break;                    
                    case  "Meat":
                        item = new Assets.Scripts.Models.Items.Food.Meat();
                        
                        break;                    
                    // Grilled variants are named two ways: "Meat Grilled" maps to MeatGrilled,
                    // while "FishGrilled" below maps to GrilledFish.
                    case  "Meat Grilled":
                        item = new Assets.Scripts.Models.Items.Food.MeatGrilled();
                        
                        break;                    
                    case  "Fish":
                        item = new Assets.Scripts.Models.Items.Food.Fish();
                        break;                    
                    
                    case  "FishGrilled":
                        item = new GrilledFish();
                        break;                    
                    case  "CoffeePack":
                        item = new CoffeePack();
                        
                        break;                    
                    case  "Mushroom":
                        item = new Mushroom();
                        
                        break;                    
                    case  "Toadstool":
                        item = new Toadstool();
                        
                        break;                    
                    case "Berry":
                        item = new Berry();
                        break;                    
                    case "Coconut":
                        item = new Coconut();
                        break;                    
                    case  "Seed":
                        // The generic id "Seed" builds the Seed type from the Sunflower namespace.
                        // The corn, carrot and aloe vera seeds use prefixed ids such as "SeedCorn"
                        // instead.
                        item = new Assets.Scripts.Models.Items.Seedling.Sunflower.Seed();
                        
                        break;                    
                    // The sunflower seed, its grilled form and the sunflower item each have their
                    // own id.
                    case  "GrilledSeed":
                        item = new GrilledSeed();
                        
                        break;                    
                    case  "Sunflower":
                        item = new Sunflower();
                        
                        break;                    
                    // Corn has three ids of its own, each building a separate type, in the same
                    // pattern as the sunflower cases above.
                    case  "SeedCorn":
                        item = new SeedCorn();
                        
                        break;                    
                    case  "EarCorn":
                        item = new EarCorn();
                        
                        break;                    
                    case  "Popcorn":
                        item = new Popcorn();
                        
                        break;                    
                    case  "SeedCarrot":
                        // The carrot and aloe vera types are qualified with their own Seedling
                        // namespaces, which binds them regardless of same-named types elsewhere.
                        item = new Assets.Scripts.Models.Items.Seedling.Carrot.SeedCarrot();
                        
                        break;                    
                    case  "Carrot":
                        item = new Assets.Scripts.Models.Items.Seedling.Carrot.Carrot();
                        
                        break;                    
                    case  "SeedAloeVera":
                        item = new Assets.Scripts.Models.Items.Seedling.AloeVera.SeedAloeVera();
                        
                        break;                    
                    case  "AloeVera":
                        item = new Assets.Scripts.Models.Items.Seedling.AloeVera.AloeVera();
                        
                        break;                    
                    case  "Shelter":
                        item = new Shelter();
                        
                        break;                    
                    case  "Bench":
                        item = new Bench();
                        
                        break;                    
                    case  "StreetStairs":
                        item = new StreetStairs();
                        
                        break;                    
                    // Wood building pieces use spaced ids. The glass, stone and brick pieces below
                    // either mix spaced and unspaced ids or drop the spaces entirely.
                    case  "Wood Foundation":
                        item = new WoodFoundation();
                        
                        break;                    
                    case  "Wood Wall":
                        item = new WoodWall();
                        
                        break;                    
                    case  "Wood Wall Window":
                        item = new WoodWallWindow();
                        
                        break;                    
                    case  "Wood Wall Door":
                        item = new WoodWallDoor();
                        
                        break;                    
                    case  "Wood Ceiling":
                        item = new WoodCeiling();
                        
                        break;                    
                    case  "Wood Pillar":
                        item = new WoodPillar();
                        
                        break;                    
                    case  "Wooden Stairs":
                        item = new WoodenStairs();
                        
                        break;                    
                    case  "Glass Window Wall":
                        item = new GlassWindowWall();
                        
                        break;                    
                    case  "GlassCeiling":
                        item = new GlassCeiling();
                        
                        break;                    
                    case  "GlassStairs":
                        item = new GlassStairs();
                        
                        break;                    
                    // "Stone Wall", "Stone Foundation" and "Stone Wall Door" have spaces, but
                    // "StoneWallWindow", "StoneCeiling" and "StoneStairs" do not; passing the
                    // wrong form yields null.
                    case  "Stone Wall":
                        item = new StoneWall();
                        
                        break;                    
                    case  "Stone Foundation":
                        item = new StoneFoundation();
                        
                        break;                    
                    case  "Stone Wall Door":
                        item = new StoneWallDoor();
                        
                        break;                    
                    case  "StoneWallWindow":
                        item = new StoneWallWindow();
                        
                        break;                    
                    case  "StoneCeiling":
                        item = new StoneCeiling();
                        
                        break;                    
                    case  "StoneStairs":
                        item = new StoneStairs();
                        
                        break;                    
                    case  "BrickCeiling":
                        item = new BrickCeiling();
                        
                        break;                    
                    case  "BrickFoundation":
                        item = new BrickFoundation();
                        
                        break;                    
                    case  "BrickStairs":
                        item = new BrickStairs();
                        
                        break;                    
                    case  "BrickWall":
                        // Qualified with the Construction namespace so that BrickWall and
                        // BrickWallDoor bind there.
                        item = new Assets.Scripts.Models.Items.Construction.BrickWall();
                        
                        break;                    
                    case  "BrickWallDoor":
                        item = new Assets.Scripts.Models.Items.Construction.BrickWallDoor();
                        
                        break;                    
                    case  "BrickWallWindow":
                        item = new BrickWallWindow();
                        
                        break;                    
                    case  "Bandage":
                        item = new Assets.Scripts.Models.Items.Common.Bandage();
                        break;                    
                    // Several placeable ids from here on build types with an Item suffix the id
                    // lacks, such as "Camp Fire" building CampFireItem and "Inventory Box"
                    // building InventoryBoxItem.
                    case  "Camp Fire":
                        item = new CampFireItem();
                        break;                    
                    case  "Furnace":
                        item = new FurnaceItem();
                        break;                    
                    case  "Fence":
                        item = new FenceItem();
                        break;                    
                    case  "Inventory Box":
                        item = new InventoryBoxItem();
                        break;                    
                    // Three medkit sizes, each with its own id and type.
                    case  "MedKit Small":
                        item = new MedKitSmall();
                        break;                    
                    case  "MedKit Medium":
                        item = new MedKitMedium();
                        break;                    
                    case  "MedKit Large":
                        item = new MedKitLarge();
                        break;                    
                    case  "Well":
                        item = new Well();
                        break;                    
                    case  "Meds":
                        item = new Meds();
                        break;                    
                    case  "Torch":
                        item = new TorchItem();
                        break;                    
                    // "Fishrod" and "Fishtrap" are different ids and types, and neither is related
                    // to the "Fish" food id.
                    case  "Fishrod":
                        item = new Assets.Scripts.Models.Items.Common.Fishrod();
                        break;                    
                    case  "Fishtrap":
                        item = new Fishtrap();
                        break;                    
                    case  "Raft":
                        item = new RaftItem();
                        break;                    
                    case  "GardenBed":
                        item = new GardenBed();
                        break;                    
                    // The lower-case "c" is part of the id, so "Mystical Crystal" yields null.
                    case "Mystical crystal":
                        item = new MysticalCrystal();
                        break;                    
                    // One of the few ids that is spelled the same as its type name.
                    case "CameraItem":
                        item = new CameraItem();
                        break;
                    // "Pigsty" and "Pig" are separate ids: the first builds Pigsty, the second
                    // PigItem.
                    case "Pigsty":
                        item = new Pigsty();
                        break;                    
                    case "Pig":
                        item = new PigItem();
                        break;                    
                    // This is the last label, so any id that reaches the end of the switch without
                    // a match leaves item null.
                    case "Huskies":
                        item = new HuskiesItem();
                        break;
                }
            }
            // A null item here means the id matched no label. The method returns null rather than
            // throwing, so every caller must check the result.
            if (item == null)
            {
                return null;
            }

            // Reached only with a non-null object built by one of the cases.
            return item;
        }

        /// <summary>
        /// The same factory called on the type, ItemBaseFactory.GetItem(...), as several files do;
        /// the in modifier only tells it apart from the instance method.
        /// </summary>
        public static ItemBase GetItem(in string itemId)
        {
            // Passing itemId without in lets overload resolution prefer a by-value overload over
            // this in one. So, on an ItemBaseFactory instance, the call binds to the instance
            // GetItem rather than to this method. The result, including null for an unknown id, is
            // whatever that object's GetItem returns.
            return FactoryManager.ItemBaseFactory.GetItem(itemId);
        }
    }
}
