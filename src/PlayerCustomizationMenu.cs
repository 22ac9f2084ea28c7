/*
 * Keeps one Person figure in step with a set of selector buttons. Each frame, Update compares
 * every selector's currentValue with the matching Person field, copies any difference into the
 * Person, and raises PlayerCustomizationScene.changed so the scene rebuilds its appearance lists.
 * Selector values and enum values convert by plain int casts, so a selector's index must equal the
 * enum's numeric value. Start snapshots the figure's first appearance for Default, and Reset
 * pushes the Person's values back into the selectors. Pressing done disables the menu's scripts
 * and sets processDone, which the scene polls before starting the game.
 */
using UnityEngine;

public class PlayerCustomizationMenu : MonoBehaviour
{
public Person person;

public WelnoriaPosNegButton gender;
public WelnoriaPosNegButton bodyType;
public WelnoriaPosNegButton armType;
public WelnoriaPosNegButton mainColor;
public WelnoriaPosNegButton eyeColor;
public WelnoriaPosNegButton armColor;
public WelnoriaPosNegButton arm2Color;

public WelnoriaButton defaultButton;
public WelnoriaButton randomize;

public WelnoriaPosNegButton attractedTo;

public WelnoriaButton done;
public WelnoriaButton back;

/// <summary>
/// Set by the done button and cleared by Reset. The scene starts the game only when every active
/// menu has it set.
/// </summary>
public bool processDone;

private Gender defGender;
private BodyType defBodyType;
private ArmType defArmType;
private Clr defMainColor;
private Clr defEyeColor;
private Clr defArmColor;
private Clr defArm2Color;
private Gender defAttractedTo;

    private void Start()
    {
        // Captured in Start, before any selector edit, so Default returns to the figure as it was
        // placed in the scene.
        defGender = person.gender;
        defBodyType = person.bodyType;
        defArmType = person.armType;
        defMainColor = person.mainColor;
        defEyeColor = person.eyeColor;
        defArmColor = person.armColor;
        defArm2Color = person.arm2Color;
        defAttractedTo = Gender.female;
        Reset();
    }

    private void Update()
    {
        // Spins the figure about its z axis by 20 degrees per unit of Game.dt every frame, whether
        // or not anything changed.
        person.transform.eulerAngles -= Vector3.forward * 20f * Game.dt;

        bool customizationChanged = false;

        if ((int)person.gender != gender.currentValue)
        {
            person.gender = (Gender)gender.currentValue;
            if (attractedTo != null)
            {
                // A gender of 0 selects 1 as the partner, and any other value selects 0. The
                // attractedTo check further down sees this new value in the same frame and writes
                // it to PlayerCustomizationScene.attractedTo.
                attractedTo.currentValue = gender.currentValue == 0 ? 1 : 0;
            }
            customizationChanged = true;
        }

        if ((int)person.bodyType != bodyType.currentValue)
        {
            person.bodyType = (BodyType)bodyType.currentValue;
            customizationChanged = true;
        }

        if ((int)person.armType != armType.currentValue)
        {
            person.armType = (ArmType)armType.currentValue;
            customizationChanged = true;
        }

        if ((int)person.mainColor != mainColor.currentValue)
        {
            person.mainColor = (Clr)mainColor.currentValue;
            customizationChanged = true;
        }

        if ((int)person.eyeColor != eyeColor.currentValue)
        {
            person.eyeColor = (Clr)eyeColor.currentValue;
            customizationChanged = true;
        }

        if ((int)person.armColor != armColor.currentValue)
        {
            // One selector drives both the arm and the leg colour, and both flags are raised
            // whenever either colour selector moves.
            person.armLegColors = true;
            person.armLeg2Colors = true;
            person.armColor = (Clr)armColor.currentValue;
            person.legColor = (Clr)armColor.currentValue;
            customizationChanged = true;
        }

        if ((int)person.arm2Color != arm2Color.currentValue)
        {
            person.armLegColors = true;
            person.armLeg2Colors = true;
            person.arm2Color = (Clr)arm2Color.currentValue;
            person.leg2Color = (Clr)arm2Color.currentValue;
            customizationChanged = true;
        }

        if (attractedTo != null &&
            (int)PlayerCustomizationScene.attractedTo != attractedTo.currentValue)
        {
            PlayerCustomizationScene.attractedTo = (Gender)attractedTo.currentValue;
            customizationChanged = true;
        }

        if (randomize.pressed)
        {
            person.randomize = true;
            customizationChanged = true;
        }

        if (defaultButton.pressed)
        {
            Default();
            customizationChanged = true;
        }

        if (done.enabled && done.pressed)
        {
            GetComponent<MenuHandler>().scriptsEnabled(false);
            processDone = true;
        }

        if (back.pressed)
        {
            PlayerCustomizationScene.backPressed = true;
        }

        if (customizationChanged)
        {
            PlayerCustomizationScene.changed = true;
            // ForceOnValidate runs once, after all of this frame's writes to the figure.
            person.ForceOnValidate();

            if (person.randomize)
            {
                // Reset copies the randomized values into the selectors. Without it, the next
                // Update would find them differing and overwrite the randomized figure with the
                // old selector values. Reset also sets the arm and leg colours to the main colour.
                Reset();
                person.randomize = false;
                person.armLegColors = false;
                person.armLeg2Colors = false;
                person.ForceOnValidate();
                // The partner becomes the other gender of the new figure, by the same rule used
                // when the gender selector changes.
                PlayerCustomizationScene.attractedTo = (Gender)((int)person.gender == 0 ? 1 : 0);

                if (attractedTo != null)
                {
                    attractedTo.currentValue = (int)PlayerCustomizationScene.attractedTo;
                }
            }
        }
    }

    /// <summary>
    /// Called from Start, from PlayerCustomizationScene.Init and after randomizing. It leaves every
    /// selector matching the figure, so the next Update finds no differences. It reopens the menu
    /// by clearing processDone and done.pressed and re-enabling its scripts.
    /// </summary>
    public void Reset()
    {
        person.armColor = person.mainColor;
        person.arm2Color = person.mainColor;
        person.legColor = person.mainColor;
        person.leg2Color = person.mainColor;
        gender.currentValue = (int)person.gender;
        bodyType.currentValue = (int)person.bodyType;
        armType.currentValue = (int)person.armType;
        mainColor.currentValue = (int)person.mainColor;
        eyeColor.currentValue = (int)person.eyeColor;
        armColor.currentValue = (int)person.armColor;
        arm2Color.currentValue = (int)person.arm2Color;

        if (attractedTo != null)
        {
            attractedTo.currentValue = (int)PlayerCustomizationScene.attractedTo;
        }

        processDone = false;
        done.pressed = false;
        GetComponent<MenuHandler>().scriptsEnabled(true);
    }

    public void Default()
    {
        // Restores the Start snapshot and a female partner, then syncs the selectors so Update's
        // comparisons find nothing left to copy back.
        person.gender = defGender;
        person.bodyType = defBodyType;
        person.armType = defArmType;
        person.mainColor = defMainColor;
        person.eyeColor = defEyeColor;
        person.armColor = defArmColor;
        person.arm2Color = defArm2Color;
        PlayerCustomizationScene.attractedTo = Gender.female;

        if (attractedTo != null)
        {
            attractedTo.currentValue = (int)PlayerCustomizationScene.attractedTo;
        }

        gender.currentValue = (int)person.gender;
        bodyType.currentValue = (int)person.bodyType;
        armType.currentValue = (int)person.armType;
        mainColor.currentValue = (int)person.mainColor;
        eyeColor.currentValue = (int)person.eyeColor;
        armColor.currentValue = (int)person.armColor;
        arm2Color.currentValue = (int)person.arm2Color;
    }
}
