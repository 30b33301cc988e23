using System;
using UnityEngine;

/// <summary>
/// One store of the ship's cargo: an amount of a resource up to an optional cap. A store with a
/// cap of 0 (no tank fitted) is inactive.
/// </summary>
public class CargoInfo
{
    public event Action<CargoInfo> onDepleted = cargo => { };

    public ResourceType Type { get; private set; }
    public float Amount { get; private set; }
    public float? Cap { get; set; }

    public bool Active { get { return Cap == null || Cap.Value > 0f; } }

    /// <summary>
    /// Amount over cap, 0 without a cap.
    /// </summary>
    public float Progress { get { return Cap == null || Cap.Value <= 0f ? 0f : Mathf.Clamp01(Amount / Cap.Value); } }

    public CargoInfo(ResourceType type, float amount, float? cap)
    {
        Type = type;
        Cap = cap;
        Amount = cap == null ? amount : Mathf.Min(amount, cap.Value);
    }

    /// <summary>
    /// Takes up to the amount asked and returns what was taken; emptying the store raises
    /// onDepleted.
    /// </summary>
    public float Withdraw(float amount)
    {
        float taken = Mathf.Clamp(amount, 0f, Amount);
        Amount -= taken;
        if (taken > 0f && Amount <= 0f)
        {
            onDepleted(this);
        }
        return taken;
    }

    /// <summary>
    /// Adds up to the cap and returns what was stored.
    /// </summary>
    public float Deposit(float amount)
    {
        float stored = Cap == null ? amount : Mathf.Clamp(amount, 0f, Cap.Value - Amount);
        Amount += stored;
        return stored;
    }
}
