/*
 * Times one craft job. Init sets the end time to CraftTime times amount seconds from now, IsDone
 * and GetRemainingTime compare against Time.time, and GetItem returns the stack once, then null.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

public class CraftProgress
{
    private bool _initialized = false;
    private bool _isDone=false;
    
    private float endTime;
    private ItemBase _item=null;
    private int _amount = 0;

    public void Init(ItemBase item, int amount)
    {
        _isDone = false;
        // With CraftTime 2 and amount 3, the job is done six seconds after Init.
        endTime = Time.time+item.CraftTime*amount;
        _item = item;
        _amount = amount;
        _initialized = true;
    }

    public bool IsDone()
    {
        return (Time.time>=endTime);
    }

    public float GetRemainingTime()
    {
        return endTime - Time.time;
    }

    public ItemHolder GetItem()
    {
        if (_isDone)
        {
            return null;
        }

        _isDone = true;
        return new ItemHolder(_item,_amount,0);
    }
}
