/*
 * Shows one help category at a time on a diary help screen. Start hooks each of nine category
 * buttons to a handler that calls SelectCategory with that button's DiaryHelpType. SelectCategory
 * stores the choice and activates only the highlight sprite and description object that match it,
 * so the previously selected pair turns off. The screen starts with None, which leaves every
 * highlight and description hidden.
 */
using UnityEngine;

public class DiaryHelpObject : MonoBehaviour
{
    public UILabel DescriptionLabel;


    /// <summary>
    /// Each category has a clickable button object and a description object; the description is
    /// active only while its category is selected.
    /// </summary>
    public GameObject FoodObject;
    public GameObject FoodObjectDescr;

    public GameObject CraftObject;
    public GameObject CraftObjectDescr;

    public GameObject HuntingObject;
    public GameObject HuntingObjectDescr;

    public GameObject InventoryObject;
    public GameObject InventoryObjectDescr;

    public GameObject Campfirebject;
    public GameObject CampfireObjectDescr;

    public GameObject FurnaceObject;
    public GameObject FurnaceObjectDescr;

    public GameObject ResourcesObject;
    public GameObject ResourcesObjectDescr;

    public GameObject FishingObject;
    public GameObject FishingObjectDescr;

    public GameObject ActionsObject;
    public GameObject ActionsObjectDescr;

    /// <summary>
    /// Highlight objects, one per category, active only for the selected category.
    /// </summary>
    public GameObject FoodActiveSprite;
    public GameObject CraftActiveSprite;
    public GameObject HuntingActiveSprite;
    public GameObject InventoryActiveSprite;
    public GameObject CampfireActiveSprite;
    public GameObject FurnaceActiveSprite;
    public GameObject ResourcesActiveSprite;
    public GameObject FishingActiveSprite;
    public GameObject ActionsActiveSprite;


    /// <summary>
    /// Last selected category; SelectCategory overwrites it before toggling anything, and every
    /// comparison there reads it.
    /// </summary>
    private DiaryHelpType _currentType;

    void Start()
    {
        // Handlers are added in Start, so clicks reach this component only after it has started;
        // each handler ignores the clicked GameObject.
        UIEventListener.Get(FoodObject).onClick += OnFoodClicked;
        UIEventListener.Get(CraftObject).onClick += OnCraftClicked;
        UIEventListener.Get(HuntingObject).onClick += OnHuntingClicked;
        UIEventListener.Get(InventoryObject).onClick += OnInventoryClicked;
        UIEventListener.Get(Campfirebject).onClick += OnCampfireClicked;
        UIEventListener.Get(FurnaceObject).onClick += OnFurnaceClicked;
        UIEventListener.Get(ResourcesObject).onClick += OnResourcesClicked;
        UIEventListener.Get(FishingObject).onClick += OnFishingClicked;
        UIEventListener.Get(ActionsObject).onClick += OnActionsClicked;

        SelectCategory(DiaryHelpType.None);
    }

    /// <summary>
    /// Every highlight and description is set on each call, true for the match and false for the
    /// rest. Selecting Craft after Food therefore turns Food's pair off without remembering the old
    /// value, and None matches no row and hides them all.
    /// </summary>
    private void SelectCategory(DiaryHelpType category)
    {
        _currentType = category;

        FoodActiveSprite.SetActive(_currentType == DiaryHelpType.Food);
        CraftActiveSprite.SetActive(_currentType == DiaryHelpType.Craft);
        HuntingActiveSprite.SetActive(_currentType == DiaryHelpType.Hunting);
        InventoryActiveSprite.SetActive(_currentType == DiaryHelpType.Inventory);
        CampfireActiveSprite.SetActive(_currentType == DiaryHelpType.Campfire);
        FurnaceActiveSprite.SetActive(_currentType == DiaryHelpType.Furnace);
        ResourcesActiveSprite.SetActive(_currentType == DiaryHelpType.Resources);
        FishingActiveSprite.SetActive(_currentType == DiaryHelpType.Fishing);
        ActionsActiveSprite.SetActive(_currentType == DiaryHelpType.Actions);


        FoodObjectDescr.SetActive(_currentType == DiaryHelpType.Food);
        CraftObjectDescr.SetActive(_currentType == DiaryHelpType.Craft);
        HuntingObjectDescr.SetActive(_currentType == DiaryHelpType.Hunting);
        InventoryObjectDescr.SetActive(_currentType == DiaryHelpType.Inventory);
        CampfireObjectDescr.SetActive(_currentType == DiaryHelpType.Campfire);
        FurnaceObjectDescr.SetActive(_currentType == DiaryHelpType.Furnace);
        ResourcesObjectDescr.SetActive(_currentType == DiaryHelpType.Resources);
        FishingObjectDescr.SetActive(_currentType == DiaryHelpType.Fishing);
        ActionsObjectDescr.SetActive(_currentType == DiaryHelpType.Actions);
    }

    private void OnFoodClicked(GameObject go)
    {
        // Each handler maps exactly one button to its DiaryHelpType.
        SelectCategory(DiaryHelpType.Food);
    }

    private void OnCraftClicked(GameObject go)
    {
        SelectCategory(DiaryHelpType.Craft);
    }

    private void OnHuntingClicked(GameObject go)
    {
        SelectCategory(DiaryHelpType.Hunting);
    }

    private void OnInventoryClicked(GameObject go)
    {
        SelectCategory(DiaryHelpType.Inventory);
    }

    private void OnCampfireClicked(GameObject go)
    {
        SelectCategory(DiaryHelpType.Campfire);
    }

    private void OnFurnaceClicked(GameObject go)
    {
        SelectCategory(DiaryHelpType.Furnace);
    }

    private void OnResourcesClicked(GameObject go)
    {
        SelectCategory(DiaryHelpType.Resources);
    }

    private void OnFishingClicked(GameObject go)
    {
        SelectCategory(DiaryHelpType.Fishing);
    }

    private void OnActionsClicked(GameObject go)
    {
        SelectCategory(DiaryHelpType.Actions);
    }
}
