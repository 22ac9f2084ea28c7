/*
 * Drives one oar attached to its parent boat. While the Interact component reports use, each frame
 * adds forward and turning speed to the boat, registers the oar with the interacting player, and
 * swings the oar child between -60 and +60 degrees, playing a row sound at each end. When idle,
 * the oar eases back to zero. A display ratio derived from the swing position picks a sprite and
 * squashes the oar's height, moving at most 2 per second toward its target. Start must run before
 * Update because it caches the boat, the oar child and its original scale.
 */
using UnityEngine;

public class OarScript : MonoBehaviour {
    private static float speed = 1.0f;
    private static float rotateSpeed = 40.0f;
    private static float maxRotateAngle = 60.0f;
    public bool isUp;

    private BoatScript boat;
    private bool rotatingForward;

    public Interact interact;
    public Transform oar;
    private SpriteRenderer oarSprite;
    private float volumeDivider;
    public Sprite[] sprites;

    private float spriteRatio;

    private Vector3 oarScale;

    private void Start() {
        boat = transform.parent.GetComponent<BoatScript>();
        // Row-sound volume is divided by half the boat's oar count, so two oars play at full
        // volume and four at half; zero oars falls back to 1.
        volumeDivider = boat.oars.Length / 2f;
        if (volumeDivider == 0)
            volumeDivider = 1;
        interact = GetComponent<Interact>();
        interact.multiItemInteract = true;

        // The last child under this transform becomes the oar.
        foreach (Transform child in transform) {
            oar = child;
        }

        // Up oars start by increasing their angle, other oars by decreasing it, and the two kinds
        // turn the boat in opposite directions in rotate().
        rotatingForward = !isUp;

        oarSprite = oar.GetComponent<SpriteRenderer>();

        oarScale = oar.localScale;
    }

    private void Update() {
        float ratio = 0;
        if (interact.ing) {
            boat.addSpeed(speed * Game.dt);
            interact.player.addOar(this);
            ratio = rotate();
        }
        else {
            rotateBack();
        }

        if(!boat.stopped) {
            if (interact.ing) {
                // The 0 to 1 swing ratio is mapped into 0.2 to 0.8, then folded into a peak at the
                // middle: 0 gives 0.4, 0.5 gives 1.0, and 1 gives 0.4.
                ratio = 0.2f + 0.6f * ratio;
                if (ratio < 0.5f)
                    ratio *= 2;
                else {
                    ratio = 2* (1-ratio);
                }
            }
            else {
                // An idle oar on a moving boat shows the middle frame; a stopped boat shows frame
                // 0.
                ratio = 0.5f;
            }
        }
        else {
            ratio = 0;
        }

        // spriteRatio steps 2*dt toward the target and snaps once within one step, so it never
        // overshoots back and forth.
        if (spriteRatio < ratio - Game.dt * 2)
            spriteRatio += Game.dt * 2;
        else if (spriteRatio > ratio + Game.dt * 2)
            spriteRatio -= Game.dt * 2;
        else
            spriteRatio = ratio;

        setOarSprite(spriteRatio);

        setOarScale(spriteRatio);
    }

    private float rotate() {
        int turnDirection = -1;
        if (isUp)
            turnDirection = 1;
        boat.addRotateSpeed(20.0f * Game.dt * turnDirection);

        if(!rotatingForward) {
            // The outward swing runs at 80 degrees per second, and the return swing runs at 120.
            oar.localEulerAngles += Vector3.forward * 2.0f * rotateSpeed * Game.dt;
            if (rotationAngle() > maxRotateAngle) {
                rotatingForward = !rotatingForward;

                WelnoriaAudioSource.PlayInstance(AudioResources.instance.rowIn, AudioType.Effect, null, Random.Range(0.25f, 0.45f) / volumeDivider);
            }
            // Maps -60 degrees to 0 and +60 degrees to 1, so 0 degrees gives 0.5.
            return (rotationAngle() + maxRotateAngle) / (2*maxRotateAngle);
        }
        else {
            oar.localEulerAngles -= Vector3.forward * 3.0f * rotateSpeed * Game.dt;
            if (rotationAngle() < -maxRotateAngle) {
                rotatingForward = !rotatingForward;

                WelnoriaAudioSource.PlayInstance(AudioResources.instance.rowOut, AudioType.Effect, null, Random.Range(0.25f, 0.45f) / volumeDivider);
            }
            return (rotationAngle() + maxRotateAngle) / (2 * maxRotateAngle);
        }
    }

    private float rotationAngle() {
        return Geometry.differenceOfAnglesNegative(oar.localEulerAngles.z, 0);
    }

    private void rotateBack() {
        float ra = rotationAngle();
        float absRa = Mathf.Abs(ra);
        if (ra != 0) {
            // Within one frame's 20-degrees-per-second step the oar snaps to zero and its swing
            // direction is reset to the starting one.
            if (absRa <= Game.dt * 20) {
                oar.localEulerAngles = Vector3.zero;
                rotatingForward = !isUp;
            }
            else if (!float.IsNaN(ra) && !float.IsNaN(absRa) && absRa != 0) 
                oar.localEulerAngles += -Vector3.forward * ra / absRa * Game.dt * 20;
        }
    }

    private void setOarSprite(float ratio) {
        // The clamped ratio is scaled to an index and rounded. For example, with 5 sprites, 0.4
        // becomes 1.6, which rounds to index 2.
        oarSprite.sprite = sprites[Mathf.RoundToInt(Mathf.Clamp(ratio, 0, 1) * (sprites.Length-1))];
    }

    private void setOarScale(float ratio) {

        // Height runs from 1.2 times the Start scale at ratio 0 down to 0.8 times at ratio 1.
        float ratioMult = 0.8f + 0.4f * (1 - ratio);
        oar.localScale = new Vector3(oarScale.x, oarScale.y * ratioMult, oarScale.z);
    }
}
