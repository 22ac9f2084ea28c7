/*
 * Builds a character's appearance from enum choices. OnValidate picks body and arm sprites by
 * gender and type, colors the body, limbs, eyes and their lying variants, and derives an animation
 * speed from the body shape. Every color is written both to TintScript.selfColor and to the
 * SpriteRenderer color. When randomize is set, all choices are re-rolled before they are applied.
 * callOnValidate gates OnValidate, and ForceOnValidate runs it on demand while leaving the flag as
 * it was.
 */
using System;
using UnityEngine;

public class Person : MonoBehaviour {

    public bool randomize;

    public Gender gender;
    public BodyType bodyType;
    public ArmType armType;

    public Clr mainColor;
    public Clr eyeColor;

    public bool armLegColors;
    public Clr armColor;
    public Clr legColor;

    public bool armLeg2Colors;
    public Clr arm2Color;
    public Clr leg2Color;

    public GameObject body;

    public GameObject armLeft;
    public GameObject armRight;
    public GameObject legLeft;
    public GameObject legRight;
    public GameObject eyes;

    public GameObject bodyLying;
    public GameObject eyesLying;

    public Sprite[] personBodyMale;
    public Sprite[] personBodyFemale;

    public Sprite[] personArmMale;
    public Sprite[] personArmFemale;

    public AudioClip voiceWelnoria;

    Animator animator;

    public bool callOnValidate = true;

    public float animatorSpeed = 1.0f;

    void OnValidate() {
        if (!callOnValidate)
            return;

        if (randomize) {
            // The integer Random.Range excludes its maximum, so each roll is an index from 0 to
            // the member count minus 1, cast to the enum.
            gender = (Gender)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Gender)).Length);
            bodyType = (BodyType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(BodyType)).Length);
            armType = (ArmType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(ArmType)).Length);
            mainColor = (Clr)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Clr)).Length);
            eyeColor = (Clr)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Clr)).Length);
            armLegColors = UnityEngine.Random.value < 0.5f;
            armColor = (Clr)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Clr)).Length);
            legColor = (Clr)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Clr)).Length);
            armLeg2Colors = UnityEngine.Random.value < 0.5f;
            arm2Color = (Clr)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Clr)).Length);
            leg2Color = (Clr)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Clr)).Length);
        }
        // Sprites are picked by the enum's integer value, so each sprite array must follow the
        // enum's order.
        body.GetComponent<SpriteRenderer>().sprite = GetBody(gender, bodyType);
        armLeft.GetComponent<SpriteRenderer>().sprite = GetArm(armType);
        armRight.GetComponent<SpriteRenderer>().sprite = GetArm(armType);

        body.GetComponent<TintScript>().selfColor = Colorr.read(mainColor);
        body.GetComponent<SpriteRenderer>().color = Colorr.read(mainColor);

        bodyLying.GetComponent<TintScript>().selfColor = Colorr.read(mainColor);
        bodyLying.GetComponent<SpriteRenderer>().color = Colorr.read(mainColor);

        // With armLegColors off, all limbs take mainColor. With it on, the left limbs use armColor
        // and legColor, and the right limbs repeat those or use arm2Color and leg2Color when
        // armLeg2Colors is set.
        if(armLegColors) {
            armLeft.GetComponent<TintScript>().selfColor = Colorr.read(armColor);
            legLeft.GetComponent<TintScript>().selfColor = Colorr.read(legColor);
            armLeft.GetComponent<SpriteRenderer>().color = Colorr.read(armColor);
            legLeft.GetComponent<SpriteRenderer>().color = Colorr.read(legColor);
            if(armLeg2Colors) {
                armRight.GetComponent<TintScript>().selfColor = Colorr.read(arm2Color);
                legRight.GetComponent<TintScript>().selfColor = Colorr.read(leg2Color);
                armRight.GetComponent<SpriteRenderer>().color = Colorr.read(arm2Color);
                legRight.GetComponent<SpriteRenderer>().color = Colorr.read(leg2Color);
            }
            else {
                armRight.GetComponent<TintScript>().selfColor = Colorr.read(armColor);
                legRight.GetComponent<TintScript>().selfColor = Colorr.read(legColor);
                armRight.GetComponent<SpriteRenderer>().color = Colorr.read(armColor);
                legRight.GetComponent<SpriteRenderer>().color = Colorr.read(legColor);
            }
        }
        else {
            armLeft.GetComponent<TintScript>().selfColor = Colorr.read(mainColor);
            armRight.GetComponent<TintScript>().selfColor = Colorr.read(mainColor);
            legLeft.GetComponent<TintScript>().selfColor = Colorr.read(mainColor);
            legRight.GetComponent<TintScript>().selfColor = Colorr.read(mainColor);
            armLeft.GetComponent<SpriteRenderer>().color = Colorr.read(mainColor);
            armRight.GetComponent<SpriteRenderer>().color = Colorr.read(mainColor);
            legLeft.GetComponent<SpriteRenderer>().color = Colorr.read(mainColor);
            legRight.GetComponent<SpriteRenderer>().color = Colorr.read(mainColor);
        }

        eyes.GetComponent<TintScript>().selfColor = Colorr.read(eyeColor);
        eyes.GetComponent<SpriteRenderer>().color = Colorr.read(eyeColor);

        eyesLying.GetComponent<TintScript>().selfColor = Colorr.read(eyeColor);
        eyesLying.GetComponent<SpriteRenderer>().color = Colorr.read(eyeColor);

        // Speed starts from 1.0 on every call. For example, a female with a fat body and longg
        // arms gets 1.0 + 0.2 - 0.4 - 0.1 = 0.7; the range runs from 0.4 to 1.3.
        animatorSpeed = 1.0f;
        if (gender == Gender.female)
            animatorSpeed += 0.2f;
        if (bodyType == BodyType.fat)
            animatorSpeed -= 0.4f;
        if (armType == ArmType.fat)
            animatorSpeed -= 0.2f;
        else if (armType == ArmType.longg)
            animatorSpeed -= 0.1f;
        else if (armType == ArmType.dot)
            animatorSpeed += 0.1f;
    }

    /// <summary>
    /// Copies every appearance field except randomize and then forces OnValidate; if this person
    /// has randomize set, the copied values are re-rolled.
    /// </summary>
    public void LookLike(Person person) {
        gender = person.gender;
        bodyType = person.bodyType;
        armType = person.armType;
        mainColor = person.mainColor;
        eyeColor = person.eyeColor;

        armLegColors = person.armLegColors;
        armColor = person.armColor;
        legColor = person.legColor;

        armLeg2Colors = person.armLeg2Colors;
        arm2Color = person.arm2Color;
        leg2Color = person.leg2Color;

        ForceOnValidate();
    }

    private void randomAnimParameter() {
        animator.SetFloat("rand", UnityEngine.Random.value);
    }

    void Start() {
        animator = GetComponent<Animator>();
    }

    void Update() {
        // The product of game time speed and animatorSpeed is clamped at 0, so a negative game
        // speed freezes the animation instead of reversing it.
        animator.speed = Game.timeSpeed * animatorSpeed > 0 ? Game.timeSpeed * animatorSpeed : 0;
    }

    /// <summary>
    /// GetArm uses the gender field, while GetBody takes gender as a parameter.
    /// </summary>
    public Sprite GetArm(ArmType type) {
        if (gender == Gender.male)
            return personArmMale[(int)type];
        else
            return personArmFemale[(int)type];
    }

    public Sprite GetBody(Gender gender, BodyType type) {
        if (gender == Gender.male)
            return personBodyMale[(int)type];
        else
            return personBodyFemale[(int)type];
    }

    /// <summary>
    /// When the flag is off, it is set just for this call and cleared afterwards, so OnValidate
    /// runs either way and the flag ends as it started.
    /// </summary>
    public void ForceOnValidate() {
        if (callOnValidate) {
            OnValidate();
            callOnValidate = true;
        }
        else {
            callOnValidate = true;
            OnValidate();
            callOnValidate = false;
        }
    }
}
