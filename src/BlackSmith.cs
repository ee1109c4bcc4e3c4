/*
 * Keeps the smith's combat and idle stats and the extasis energy bar. UpdatePassives rebuilds
 * hammer damage, critical chance and multiplier, master-weapon chance, worked time and gold per
 * hour from the unlocked passives and the potions to drink. GainExtasis and LoseExtasisPerSecond
 * move the energy between zero and maxEnergy: reaching the maximum enters extasis and reaching
 * zero leaves it, and both changes are reported to GameManager. While in extasis, GetHammerDamage
 * and CanAutoSmash read that flag to boost hits and pace automatic smashes. GetGoldWhileOut and
 * GetGemsWhileOut turn time away from the game into rewards.
 */
using ValdaTro;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

[CreateAssetMenu(fileName = "BlackSmith", menuName = "ScriptableObjects/BlackSmith", order = 2)]
public class BlackSmith : ScriptableObject
{
    float hammerDamage;
    float criticalProbability = 0;
    float criticalMultiplier = 1;
    float masterWeaponProbability = 0;

    /// <summary>
    /// Hours of absence that still earn gold; UpdatePassives rebuilds it and GetGoldWhileOut uses
    /// it as the cap.
    /// </summary>
    public float workedTime;
    float goldPerHour;

    #region Extasis attributes

    [Header("Extasis")]
    [SerializeField] float _maxEnergy;
    [SerializeField] float _energySmash;
    [SerializeField] float _energyLoss;
    [SerializeField] float _energyLossExtasis;
    /// <summary>
    /// Kept between 0 and maxEnergy by GainExtasis and LoseExtasisPerSecond; potions can also write
    /// it through its ref in UpdatePassives.
    /// </summary>
    [SerializeField] float _energy = 0;
    public float extasisDamage;

    [SerializeField] float baseHPS;
    [SerializeField] float _extasisHPS;
    public int extasisProbability = 0;

    public bool inExtasis;
    public bool inRarePotion;
    float timePassed = 0;

    /// <summary>
    /// These properties have private setters, and a property can't be passed by ref, so
    /// UpdatePassives hands the backing fields to the potions instead.
    /// </summary>
    public float maxEnergy { get { return _maxEnergy; } private set { _maxEnergy = value; } }
    public float energyGainPerSmash { get { return _energySmash; } private set { _energySmash = value; } }
    public float energyLossPerSecond { get { return _energyLoss; } private set { _energyLoss = value; } }
    public float energyLossExtasisPerSecond { get { return _energyLossExtasis; } private set { _energyLossExtasis = value; } }
    public float energy { get { return _energy; } private set { _energy = value; } }
    public float extasisHPS { get { return _extasisHPS; } private set { _extasisHPS = value; } }
    #endregion


    [Space]
    public Passive[] passives;

    [HideInInspector]
    public Potions potionsToDrink;

    // Establece la cantidad de extasis que suma despues de rellenar el golpeador
    public float GainExtasis()
    {
        // While in extasis, smashes add no energy and the bar only drains.
        if (inExtasis)
        {
            return energy;
        }
        energy += energyGainPerSmash;
        // Example: maxEnergy 100 and 30 per smash gives 30, 60, 90, then 120 clamped to 100, so
        // extasis starts on the fourth smash.
        if (energy >= maxEnergy)
        {
            energy = maxEnergy;
            inExtasis = true;
            GameManager.Instance.InExtasis(inExtasis);
            AudioManager.Instance.Play(AudioManager.extasis);
        }
        return energy;
    }

    // Para el extasis sin vaciar la barra
    public void StopExtasis()
    {
        if (inExtasis)
        {
            inExtasis = false;
            GameManager.Instance.InExtasis(inExtasis);
        }
    }

    public void RemoveEnergy()
    {
        StopExtasis();
        energy = 0;
    }

    // Pierde la cantidad de extasis por segundo
    public float LoseExtasisPerSecond(float timeDelta)
    {
        // An empty bar or the global Blocker flag freezes the drain.
        if (energy == 0 || Blocker.stopSmashAndExtasis)
        {
            return energy;
        }
        if (inExtasis)
        {
            // Drain is scaled by the frame time, e.g. 10 per second over 0.5 s takes 50 down to
            // 45; the extasis rate replaces the normal one while active.
            energy -= (energyLossExtasisPerSecond * timeDelta);
        }
        else
        {
            energy -= (energyLossPerSecond * timeDelta);
        }

        // Going below zero is clamped, and GameManager is told extasis is off even when it was
        // already off.
        if (energy <= 0)
        {
            energy = 0;
            inExtasis = false;
            GameManager.Instance.InExtasis(inExtasis);
        }

        return energy;
    }

    // Devuelve si es crítico o no
    public bool GetHammerDamage(ref float damage)
    {
        // The damage comes back through the ref and the return value only says whether the hit was
        // critical.
        damage = hammerDamage;
        float tempProbability = criticalProbability;
        if (inExtasis)
        {
            // Example: hammerDamage 10 and extasisDamage 1.5 give floor(15) = 15, and
            // extasisProbability is added to the critical chance, e.g. 5 + 10 = 15 percent.
            damage = Mathf.Floor(damage * extasisDamage);
            tempProbability += extasisProbability;
        }

        // Probabilities are percentages compared with a roll from 0 to 100; a non-critical hit
        // outside extasis stays unrounded.
        if (UnityEngine.Random.Range(0f, 100f) < tempProbability)
        {
            damage *= criticalMultiplier;
            damage = Mathf.Round(damage);
            return true;
        }

        return false;
    }

    public float GetDefaultHammerDamage()
    {
        return Mathf.Round(hammerDamage);
    }

    float GetExtasisHPS()
    {
        return (inExtasis) ? _extasisHPS : baseHPS;
    }

    public bool CanAutoSmash(float timeDelta)
    {
        // Time keeps adding up outside extasis as well, so the first check after entering extasis
        // can fire at once unless ResetAutoSmash cleared it.
        timePassed += timeDelta;

        // The interval is the inverse of hits per second, e.g. extasisHPS 4 gives one auto smash
        // every 0.25 s.
        if(inExtasis && timePassed >= (1f/GetExtasisHPS()))
        {
            timePassed = 0;
            return true;
        }

        return false;
    }
    
    public void ResetAutoSmash()
    {
        timePassed = 0;
    }

    // Devuelve la probabilidad de que salga un arma maestra
    public float GetMasterWeaponProbability()
    {
        return masterWeaponProbability;
    }

    #region Passive functions

    // Actualiza todos los stats en función de sus niveles de pasiva
    public void UpdatePassives()
    {
        // Each passive adds to the stats through a ref, so the order of the calls matters only
        // inside those passives. The stats start again from their base values, so a passive locked
        // since the last call no longer counts.
        hammerDamage = criticalProbability = masterWeaponProbability = workedTime = goldPerHour = 0;
        // The multiplier starts again at 1 while the other stats start at 0.
        criticalMultiplier = 1;
        foreach (Passive passive in passives)
        {
            if (passive.unlocked)
            {
                // The level is capped at 360 on the passive itself, so the cap is kept after this
                // call.
                if (passive.lvl > 360)
                {
                    passive.lvl = 360;
                }
                passive.HammerDamage(ref hammerDamage);
                passive.CriticalProbability(ref criticalProbability);
                passive.CriticalMultiplier(ref criticalMultiplier);
                passive.MasterWeaponProbability(ref masterWeaponProbability);
                passive.UpdateServantPassives(ref workedTime, ref goldPerHour);
            }
        }

        // Potions are applied on every update whether or not any passive is unlocked, and
        // potionsToDrink has to be assigned before the first call.
        foreach (Potion potion in potionsToDrink.list)
        {
            potion.CriticalProbability(ref criticalProbability);
            // Extasis potions get refs to the backing fields, so they can change the bar size,
            // gains, drain, auto-smash rate and extasis state directly.
            potion.DrinkExtasisPotion(ref inExtasis, ref _energyLossExtasis, ref _energySmash, ref _energy, ref _maxEnergy);
            potion.DrinkSuperExtasisPotion(ref inExtasis, ref _energyLossExtasis, ref _extasisHPS, ref _energy, ref _maxEnergy);
        }
    }

    public void ResetPassives(bool inEvolve = false)
    {
        foreach (Passive p in this.passives)
        {
            p.lvl = 1;

            // An evolve keeps creation and unlock state and only resets levels; a full reset
            // leaves unlocked only the passive whose name is exactly "HammerDamage".
            if (!inEvolve)
            {
                p.created = false;
                p.unlocked = p.name == "HammerDamage";
            }
        }

        // Stats are rebuilt before the bar is emptied, so any extasis a potion sets during the
        // rebuild is then cleared by RemoveEnergy.
        UpdatePassives();
        RemoveEnergy();
    }

    #endregion

    public void RemovePotion(Potion p)
    {
        if (potionsToDrink.list.Contains(p))
        {
            potionsToDrink.list.Remove(p);
        }
    }

    public float GetGoldWhileOut(System.DateTime now, System.DateTime closeTime)
    {
        // A negative result means the close time lies before now; a close time equal to now or
        // later earns nothing.
        int result = System.DateTime.Compare(closeTime, now);
        if (result < 0)
        {
            TimeSpan elapsedTime = now.Subtract(closeTime);
            float seconds = Mathf.Round((float)elapsedTime.TotalSeconds);
            // Elapsed time is capped at workedTime hours, and the hours are rounded to two
            // decimals before the hourly rate applies. Example: 3 hours away, workedTime 2 and 100
            // gold per hour give 7200 s, 2.00 h and 200 gold.
            if (seconds > workedTime * 3600f)
            {
                seconds = (workedTime * 3600f);
            }
            return Mathf.Round(goldPerHour * (Mathf.Round(seconds / 3600 * 100) / 100));

        }
        return 0;
    }

    public float GetGemsWhileOut(System.DateTime now, System.DateTime closeTime)
    {
        int result = System.DateTime.Compare(closeTime, now);
        if (result < 0)
        {
            TimeSpan elapsedTime = now.Subtract(closeTime);
            float seconds = Mathf.Round((float)elapsedTime.TotalSeconds);
            // Five gems per two hours, floored, and capped at 50 whatever workedTime is. Example:
            // 3 hours is 10800 s and gives floor(7.5) = 7 gems.
            var gems = Mathf.FloorToInt(5 * seconds / 7200);
            return gems > 50 ? 50 : gems;
        }
        return 0;
    }
}
