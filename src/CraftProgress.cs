/*
 * Times one crafting batch that starts at Init and lasts CraftTime times amount, and hands out its
 * items once through GetItem.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

public class CraftProgress
{
    private bool _initialized;
    private bool _isDone;
    private float endTime;
    private ItemBase _item;
    private int _amount;

    public CraftProgress()
    {
    }

    public void Init(ItemBase item, int amount)
    {
        _isDone = false;
        // For example, CraftTime 2.5 and amount 4 end the batch 10 seconds after Init.
        endTime = Time.time + item.CraftTime*amount;
        _item = item;
        _amount = amount;
        _initialized = true;
    }

    public bool IsDone()
    {
        return Time.time >= endTime;
    }

    public float GetRemainingTime()
    {
        return endTime - Time.time;
    }

    /// <summary>
    /// Returns the holder on the first call and null on every later call, without checking IsDone.
    /// </summary>
    public ItemHolder GetItem()
    {
        if (_isDone)
            return null;

        _isDone = true;
        return new ItemHolder(_item, _amount);
    }
}
