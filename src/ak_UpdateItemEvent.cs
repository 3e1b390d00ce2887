/*
 * Event carrying the id of an item to update.
 */
using UnityEngine;

public class ak_UpdateItemEvent : ak_Event
{
    public int id;
    public ak_UpdateItemEvent(int id)
    {
        this.id = id;
    }
}
