/*
 * Tracks the player's survival resources and how visible each GUI readout is. Values change
 * through addWithoutCue, or through add, which also flashes the matching readout to full alpha.
 * Update clamps every value to 0–100 and fades readouts back toward MinGUIAlpha. gold, water and
 * the water and money alphas are static, so every instance shares them.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public PlayerScript player;

    /// <summary>
    /// When a flag is off, decreases to that resource are ignored, and for hunger, thirst and
    /// energy the readout is hidden.
    /// </summary>
    public static bool isHungerOn;
    public static bool isThirstOn;
    public static bool isEnergyOn;
    public static bool isMoneyOn;

    public static int gold = 10;

    public static float water;
    public float thirst;
    public float hunger;
    public float breath;
    public float energy;

    public const float InteractTutorialLevel = 95f;

    public const float BreathTime = 40f;
    public const float MinGUIAlpha = 0.3f;
    public const float AlarmLevel = 30f;
    public const float AlarmUrgentLevel = 15f;

    public const float MinResourceLevelToLoad = 20f;

    public static float waterAlpha;
    public static float moneyAlpha;
    public float thirstAlpha;
    public float hungerAlpha;
    public float breathAlpha;
    public float energyAlpha;

    public static float alarmLevelAlphaChange = 0.5f;

    public static float alertYouAreFullTimer;
    public static float alertNoSoulPointsTimer;

    public const float AlertYouAreFullMax = 4f;
    public const float AlertNoSoulPointsMax = 4f;

    bool inited;
    // Use this for initialization
    private void Start()
    {
        // Init is public and sets inited, so a caller can initialise early and Start then leaves
        // the values alone.
        if (!inited)
        {
            Init();
        }
    }

    public void Init()
    {
        player = GetComponent<PlayerScript>();


        gold = 10;
        water = 0f;
        thirst = 100f;
        hunger = 100f;
        breath = 100f;
        energy = 100f;

        moneyAlpha = 0f;
        waterAlpha = 0f;
        thirstAlpha = MinGUIAlpha;
        hungerAlpha = MinGUIAlpha;
        breathAlpha = 0f;
        energyAlpha = MinGUIAlpha;

        inited = true;


        alertNoSoulPointsTimer = 0f;
        alertYouAreFullTimer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Clamp every resource into 0–100 after whatever changed it during the frame.
        if (water > 100f)
            water = 100f;
        if (hunger > 100f)
            hunger = 100f;
        if (thirst > 100f)
            thirst = 100f;
        if (breath > 100f)
            breath = 100f;
        if (energy > 100f)
            energy = 100f;

        if (water < 0f)
            water = 0f;
        if (hunger < 0f)
            hunger = 0f;
        if (thirst < 0f)
            thirst = 0f;
        if (breath < 0f)
            breath = 0f;
        if (energy < 0f)
            energy = 0f;

        // Floors are applied before the fade, so an alpha can end a frame slightly under 0.3 and
        // is lifted back on the next frame. Water and breath alphas are never floored or faded
        // here.
        if (hungerAlpha < MinGUIAlpha)
            hungerAlpha = MinGUIAlpha;
        if (thirstAlpha < MinGUIAlpha)
            thirstAlpha = MinGUIAlpha;
        if (energyAlpha < MinGUIAlpha)
            energyAlpha = MinGUIAlpha;
        if (moneyAlpha < MinGUIAlpha)
            moneyAlpha = MinGUIAlpha;

        // Fades at 0.2 per second of game time, so going from 1 back to 0.3 takes 3.5 seconds.
        if (hungerAlpha > MinGUIAlpha)
            hungerAlpha -= Game.dt / 5f;
        if (thirstAlpha > MinGUIAlpha)
            thirstAlpha -= Game.dt / 5f;
        if (energyAlpha > MinGUIAlpha)
            energyAlpha -= Game.dt / 5f;
        if (moneyAlpha > MinGUIAlpha)
            moneyAlpha -= Game.dt / 5f;

        if (moneyAlpha > 1f)
            moneyAlpha = 1f;
        // At or below AlarmLevel (30) the readout is pinned at full alpha every frame, overriding
        // the fade.
        if (waterAlpha > 1f || water <= AlarmLevel)
            waterAlpha = 1f;
        if (hungerAlpha > 1f || hunger <= AlarmLevel)
            hungerAlpha = 1f;
        if (thirstAlpha > 1f || thirst <= AlarmLevel)
            thirstAlpha = 1f;
        if (breathAlpha > 1f)
            breathAlpha = 1f;
        if (energyAlpha > 1f || energy <= AlarmLevel)
            energyAlpha = 1f;

        // Applied last, so a disabled resource or the title animation hides the readout even when
        // the alarm has pinned it.
        if (!isHungerOn || TitleAnim.isOn)
            hungerAlpha = 0f;
        if (!isThirstOn || TitleAnim.isOn)
            thirstAlpha = 0f;
        if (!isEnergyOn || TitleAnim.isOn)
            energyAlpha = 0f;
    }

    public void add(ResourceType resource, float value)
    {
        addWithoutCue(resource, value);

        switch (resource)
        {
            case ResourceType.hunger:
                hungerAlpha = 1f;
                break;
            case ResourceType.thirst:
                thirstAlpha = 1f;
                break;
            case ResourceType.energy:
                energyAlpha = 1f;
                break;
            case ResourceType.money:
                moneyAlpha = 1f;
                // The spendGold clip plays for any money change made through add, for gains as
                // well as losses.
                WelnoriaAudioSource.PlayInstance(AudioResources.instance.spendGold, AudioType.Effect);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds value to the stored alpha and returns the sum without limiting it; Update's caps and
    /// floors act on the next frame. Unhandled types return 0.
    /// </summary>
    public float alpha(ResourceType resource, float value)
    {
        switch (resource)
        {
            case ResourceType.water:
                waterAlpha += value;
                return waterAlpha;

            case ResourceType.hunger:
                hungerAlpha += value;
                return hungerAlpha;

            case ResourceType.thirst:
                thirstAlpha += value;
                return thirstAlpha;

            case ResourceType.energy:
                energyAlpha += value;
                return energyAlpha;

            case ResourceType.breath:
                breathAlpha += value;
                return breathAlpha;

            case ResourceType.money:
                moneyAlpha += value;
                return moneyAlpha;

            default:
                break;
        }

        return 0f;
    }

    /// <summary>
    /// Read-only counterpart; returns 0 for types that have no alpha.
    /// </summary>
    public float alpha(ResourceType resource)
    {
        switch (resource)
        {
            case ResourceType.water:
                return waterAlpha;

            case ResourceType.hunger:
                return hungerAlpha;

            case ResourceType.thirst:
                return thirstAlpha;

            case ResourceType.energy:
                return energyAlpha;

            case ResourceType.breath:
                return breathAlpha;

            case ResourceType.money:
                return moneyAlpha;

            default:
                break;
        }

        return 0f;
    }

    /// <summary>
    /// Returns the resource's value after the change. Water is never gated by an on/off flag.
    /// </summary>
    public float addWithoutCue(ResourceType resource, float add)
    {
        switch (resource)
        {
            case ResourceType.water:
                water += add;
                return water;

            case ResourceType.hunger:
                if (!isHungerOn && add < 0f)
                    return hunger;
                hunger += add;
                return hunger;

            case ResourceType.thirst:
                if (!isThirstOn && add < 0f)
                    return thirst;
                thirst += add;
                return thirst;

            case ResourceType.energy:
                if (!isEnergyOn && add < 0f)
                    return energy;
                energy += add;
                return energy;

            case ResourceType.money:
                if (!isMoneyOn && add < 0f)
                    return gold;
                // Gold is an int, so fractional amounts are rounded: adding 2.6 gives 3, and
                // adding -1.2 takes away 1. Update never clamps gold.
                gold += Mathf.RoundToInt(add);
                WelnoriaUI.drawMoney = true;
                return gold;

            default:
                break;
        }

        return 0f;
    }
}
