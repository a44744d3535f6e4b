/*
 * Shows the player's weapon models and keeps the magazine stored on the current ItemBase in step
 * with the ammo counted in the inventory. SetCurrentWeapon turns on the one animator that matches
 * the item name, Fire and Reload drive its triggers, and the inventory's OnChange event refreshes
 * the ammo label and reloads an empty magazine. Short coroutines raise the Reloading and Fireing
 * flags, and SetState ignores requests while either flag is up. Init must run before a weapon is
 * set or fired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class FireWeaponController : MonoBehaviour 
{

	public Animator CarbineAnimator;
	public Animator ColtAnimator;
	public Animator Mp44Animator;
	public Animator GrenadeAnimator;
    public Animator StenAnimator;

	/// <summary>
	/// Null when no weapon model is shown, which makes SetState do nothing.
	/// </summary>
	public Animator CurrentWeaponAnimator { get; private set; }

	public FireWeaponStates CurrentState { get; private set; }
    public bool Reloading { get; private set; }
    public bool Fireing { get; private set; }

	ItemBase _currentItem;
	/// <summary>
	/// Resource type passed to the inventory's GetAmountResource to count this weapon's ammo.
	/// </summary>
	Type _currentAmmoType;

	GameManager _gameManager;

    void Start() 
    {
        CarbineAnimator.gameObject.SetActive(false);
        ColtAnimator.gameObject.SetActive(false);
        Mp44Animator.gameObject.SetActive(false);
        GrenadeAnimator.gameObject.SetActive(false);
        StenAnimator.gameObject.SetActive(false);
    }

	public void Init(GameManager gameManager)
	{
		_gameManager = gameManager;

		// The subscription keeps the label and magazine current as the inventory changes;
		// OnDestroy removes the handler.
		_gameManager.Player.Inventory.OnChange += InventoryAmountChange;
	}

	public void SetCurrentWeapon(ItemBase item, Type ammoType)
	{
        // A reload or shot of the weapon put away ends with it, so it neither sets the new
        // weapon's magazine nor holds back its states and shots.
        if(item != _currentItem)
        {
            StopAllCoroutines();
            Reloading = false;
            Fireing = false;
        }

		_currentItem = item;
		_currentAmmoType = ammoType;

        // All models are turned off first so at most one stays visible. A name outside the five
        // cases leaves none shown.
        CarbineAnimator.gameObject.SetActive(false);
        ColtAnimator.gameObject.SetActive(false);
        Mp44Animator.gameObject.SetActive(false);
        GrenadeAnimator.gameObject.SetActive(false);
        StenAnimator.gameObject.SetActive(false);

        switch (_currentItem.Name)
        {
            case "Carbine":
                CarbineAnimator.gameObject.SetActive(true);
                CurrentWeaponAnimator = CarbineAnimator;
                break;
            case "Colt":
                ColtAnimator.gameObject.SetActive(true);
                CurrentWeaponAnimator = ColtAnimator;
                break;
            case "Mp44":
                Mp44Animator.gameObject.SetActive(true);
                CurrentWeaponAnimator = Mp44Animator;
                break;
            case "Grenade":
                GrenadeAnimator.gameObject.SetActive(true);
                CurrentWeaponAnimator = GrenadeAnimator;
                break;
            case "Sten":
                StenAnimator.gameObject.SetActive(true);
                CurrentWeaponAnimator = StenAnimator;
                break;
            default:
                CurrentWeaponAnimator = null;
                break;
        }

        // Rebind returns the animator to its default state, so the new weapon does not start
        // inside a leftover animation.
        if(CurrentWeaponAnimator != null)
            CurrentWeaponAnimator.Rebind();

        // ammo view

        if(_currentItem.MaxMagazine > 0)
        {
            int currentAmount = _gameManager.Player.Inventory.GetAmountResource(_currentAmmoType);

            SetAmmoView(currentAmount);

            // A weapon chosen with an empty magazine while ammo is held reloads at once.
            if(_currentItem.CurrentMagazine == 0 && currentAmount > 0)
                Reload(currentAmount);
            else
                SetState(FireWeaponStates.Idle);
        }
        else
        {
            SetState(FireWeaponStates.Idle);
        }
	}


    /// <summary>
    /// The amount is the total ammo held, magazine included, so the label shows the magazine over
    /// the rest: 25 held with 10 loaded reads 10/15. If fewer rounds are held than loaded, the
    /// magazine is cut down to match, even when there is no HUD.
    /// </summary>
    private void SetAmmoView(int amount)
    {
        if(_currentItem == null)
            return;

        if(_gameManager.Player.MainHud != null)
            _gameManager.Player.MainHud.CurrentAmmoObject.SetActive(true);

        //если пришло значение меньше чем текущая обойма, уменьшаем обойму
        if(amount < _currentItem.CurrentMagazine)
            _currentItem.CurrentMagazine = amount;

        if(_gameManager.Player.MainHud == null)
            return;

        var currentAmountLabel = _gameManager.Player.MainHud.CurrentAmmoObject.GetComponentInChildren<UILabel>();

        currentAmountLabel.text = _currentItem.CurrentMagazine + "/" + (amount - _currentItem.CurrentMagazine);
    }

    public void DisableCurrentWeapon()
    {
        if(CurrentWeaponAnimator != null)
        {
            CurrentWeaponAnimator.Rebind();
            CurrentWeaponAnimator.gameObject.SetActive(false);
            if(_gameManager.Player.MainHud != null)
                _gameManager.Player.MainHud.CurrentAmmoObject.SetActive(false);
            CurrentWeaponAnimator = null;
        }
    }

    void InventoryAmountChange()
    {
        if(_currentItem == null)
            return;

        // When no model is active, as after DisableCurrentWeapon, inventory changes are ignored.
        if(! CarbineAnimator.gameObject.activeSelf &&
            ! ColtAnimator.gameObject.activeSelf &&
            ! Mp44Animator.gameObject.activeSelf &&
            ! GrenadeAnimator.gameObject.activeSelf &&
            ! StenAnimator.gameObject.activeSelf)
            return;

        if(_currentItem.MaxMagazine > 0)
        {
            int currentAmount = _gameManager.Player.Inventory.GetAmountResource(_currentAmmoType);

            SetAmmoView(currentAmount);

            if(_currentItem.CurrentMagazine == 0 && currentAmount > 0)
                Reload(currentAmount);
        }
    }

	public void SetState(FireWeaponStates state)
	{
		// State requests are dropped while reloading or firing, so a caller that needs its trigger
		// shown must set it before raising a flag.
		if(CurrentWeaponAnimator == null || Reloading || Fireing)
			return;

        // Clearing every trigger first stops one queued earlier from firing after this change.
        CurrentWeaponAnimator.ResetTrigger("idle");
        CurrentWeaponAnimator.ResetTrigger("fire");
        CurrentWeaponAnimator.ResetTrigger("reload1");
        CurrentWeaponAnimator.ResetTrigger("reload2");
        CurrentWeaponAnimator.ResetTrigger("walk");

        switch(state) {
            case FireWeaponStates.Idle:
                // Idle, Walk and Run fire their trigger only on a change of state, and Run reuses
                // the walk trigger. Fire and reload triggers fire on every call.
                if(CurrentState != FireWeaponStates.Idle)
                    CurrentWeaponAnimator.SetTrigger("idle");
                break;
            case FireWeaponStates.Walk:
                if(CurrentState != FireWeaponStates.Walk)
                    CurrentWeaponAnimator.SetTrigger("walk");
                break;
            case FireWeaponStates.Run:
                if(CurrentState != FireWeaponStates.Run)
                    CurrentWeaponAnimator.SetTrigger("walk");
                break;
            case FireWeaponStates.Fire:
                CurrentWeaponAnimator.SetTrigger("fire");
                break;
            case FireWeaponStates.Reload1:
                CurrentWeaponAnimator.SetTrigger("reload1");
                break;
            case FireWeaponStates.Reload2:
                CurrentWeaponAnimator.SetTrigger("reload2");
                break;
        }

		CurrentState = state;
	}

    public void Dry(bool playSound = true)
    {
        if(playSound)
            _gameManager.SoundManager.PlaySound(_currentItem.DrySound);
    }

	public void Fire(bool playSound = true)
	{
        // The count is read before the shot. Only the magazine on the item is lowered here, not
        // the inventory count.
        int currentAmount = _gameManager.Player.Inventory.GetAmountResource(_currentAmmoType);

        if(playSound)
            _gameManager.SoundManager.PlaySound(_currentItem.ShootSound);

        _currentItem.CurrentMagazine -= 1;

        // The trigger is set before WaitFireing raises Fireing, which would otherwise block it.
        SetState(FireWeaponStates.Fire);

		if(_currentItem.MaxMagazine > 0)
		{
            SetAmmoView(currentAmount);

            // Firing the last round with ammo left starts a reload at once. This happens before
            // the firing flag is up, so the reload trigger still plays.
            if(_currentItem.CurrentMagazine == 0 && currentAmount > 0)
                Reload(currentAmount);
		}

        StartCoroutine(WaitFireing());
	}

    /// <summary>
    /// Loads the smaller of MaxMagazine and the ammo held: with MaxMagazine 30 and 12 held, the
    /// magazine becomes 12. The trigger is set before the coroutine raises Reloading, which
    /// SetState would refuse.
    /// </summary>
    void Reload(int currentAmount)
    {
        if(currentAmount >= _currentItem.MaxMagazine)
            _currentItem.CurrentMagazine = _currentItem.MaxMagazine;
        else
            _currentItem.CurrentMagazine = currentAmount;

        SetState(FireWeaponStates.Reload2);

        StartCoroutine(WaitReloading(currentAmount));
    }

    /// <summary>
    /// Keeps Reloading up for 3 seconds and plays the reload sound after 0.5. It then refreshes the
    /// label with the count given when the reload began.
    /// </summary>
    IEnumerator WaitReloading(int currentAmount)
    {
        Reloading = true;

        yield return new WaitForSeconds(0.5f);

        if(_gameManager != null)
            _gameManager.SoundManager.PlaySound(_currentItem.ReloadSound);
        
        yield return new WaitForSeconds(2.5f);
        Reloading = false;

        if(_currentItem.MaxMagazine > 0)
            SetAmmoView(currentAmount);
    }

    /// <summary>
    /// Holds Fireing for the item's AttackTime, during which no other state can be set.
    /// </summary>
    IEnumerator WaitFireing()
    {
        Fireing = true;

        yield return new WaitForSeconds(_currentItem.AttackTime);
        Fireing = false;
    }

    void OnDestroy()
    {
        // Guarded because Init may never have run or the player may already be gone.
        if(_gameManager != null && _gameManager.Player != null)
            _gameManager.Player.Inventory.OnChange -= InventoryAmountChange;
    }
}
