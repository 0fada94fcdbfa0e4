/*
 * Acts as one shared hub for the whole process: publishers call a method such as SaveService or
 * PlaySound, and the broker raises the matching event on every handler that services attached.
 * Each method passes the sender and arguments on unchanged. The event arguments say which service
 * is meant, and each handler filters on that value. Services subscribe in their Start and
 * unsubscribe in OnDestroy, so a raise before any Start has run reaches no handler.
 */
using System;
using UnityEngine;

public sealed class ActionEventBroker
{
    // Define a singleton to maintain a single ActionEventBroker.
    private static readonly Lazy<ActionEventBroker> lazy = new Lazy<ActionEventBroker>(() => new ActionEventBroker());

    // Define a static property that other class can use to retrieve 
    // a single ActionEventBroker.
    public static ActionEventBroker Instance
    {
        get
        {
            return lazy.Value;
        }
    }

    // Private constructor private class.
    private ActionEventBroker()
    {

    }

    // GENERIC CALLS

    public event EventHandler<InfoEventArgs<ServiceEnum>> LoadDataEvent;
    public void LoadService(GameObject sender, InfoEventArgs<ServiceEnum> e)
    {
        // The null-conditional call makes raising an event with no subscribers a no-op instead of
        // a NullReferenceException.
        LoadDataEvent?.Invoke(sender, e);
    }

    public event EventHandler<InfoEventArgs<ServiceEnum>> SaveDataEvent;
    public void SaveService(GameObject sender, InfoEventArgs<ServiceEnum> e)
    {
        SaveDataEvent?.Invoke(sender, e);
    }

    public event EventHandler<InfoEventArgs<ServiceEnum>> StartUpEvent;
    public void StartUpService(GameObject sender, InfoEventArgs<ServiceEnum> e)
    {
        StartUpEvent?.Invoke(sender, e);
    }

    // PLAYER SERVICE CALLS

    public event EventHandler<InfoEventArgs<int>> UpdateScoreEvent;
    public void UpdateScore(GameObject sender, InfoEventArgs<int> e)
    {
        UpdateScoreEvent?.Invoke(sender, e);
    }

    // AUDIO SERVICE CALLS

    public event EventHandler<InfoEventArgs<AudioClip, int>> PlaySoundEvent;
    public void PlaySound(GameObject sender, InfoEventArgs<AudioClip, int> e)
    {
        Debug.Log("[PlaySound] Invoking PlaySoundEvent.");

        PlaySoundEvent?.Invoke(sender, e);

        Debug.Log("[PlaySound] Invoked PlaySoundEvent.");
    }

    // EFFECT SERVICE CALLS

    public event EventHandler<InfoEventArgs<string, int> > PlayEffectEvent;
    public void PlayEffect(GameObject sender, InfoEventArgs<string, int> e)
    {
        Debug.Log("[PlayEffect] Invoking PlayEffectEvent.");

        PlayEffectEvent?.Invoke(sender, e);

        Debug.Log("[PlayEffect] Invoked PlayEffectEvent.");
    }
}
