/*
 * A pooled fire that puffs smoke on a timer and attaches itself to a boat, a player or an island
 * by reparenting on trigger contact. While it holds a player who is not swimming, it flashes the
 * screen red and caps time speed. When the fire is disabled it burns the boat it is on and kills
 * the player it holds. A swimming player puts it out without being killed, and justAesthetic fires
 * only make smoke.
 */
using UnityEngine;
using System;

public class Fire : MonoBehaviour {
    public float firePeriod = 0.4f;
    public bool justAesthetic;

    private float timer;

    private bool onBoat;

    private PlayerScript player;
    private bool playerBurnt;

    private Transform parent;

	// Use this for initialization
	void Start () 
    {
        // The parent at start is the home parent; while the fire is parented to it, the fire is
        // free, and it returns there when released.
        parent = transform.parent;
	}

    void OnEnable()
    {
        // A pooled fire starts each life anew: nothing it was stuck to before is burnt by it again.
        timer = 0f;
        onBoat = false;
        player = null;
        playerBurnt = false;
        if (parent != null)
        {
            transform.parent = parent;
        }
    }

    void OnDisable()
    {
        // The damage is dealt here, so whatever disables the fire decides when the boat burns or
        // the player dies.
        GetComponent<Collider2D>().enabled = false;
        
        if (onBoat)
        {
            BoatScript.burn(0.2f);
        }
        
        if (player != null)
        {
            player.die(DeadReason.Fire);
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        // timer counts down; setting it to 0 elsewhere makes the next Update puff smoke at once.
        timer -= Game.dt;
        if (timer <= 0f)
        {
            ObjectPool.smokePool.get(transform.position - Vector3.forward);
            timer = firePeriod; 
            
            if (!justAesthetic && player != null)
            {
                CameraScript.flashColor(new Color(1f, 0f, 0f, 0.3f));
                // While the fire holds a player, each pulse snaps it back onto the player's
                // origin, a little toward negative z.
                transform.localPosition = new Vector3(0f, 0f, -0.015f); 
            }
        }

        if (!justAesthetic && player != null)
        {
            if (player.swimming)
            {
                // player is cleared before SetActive(false) so that OnDisable, which runs then,
                // does not kill the swimming player; Random.Range(2,4) gives 2 or 3 puffs.
                player = null;

                transform.parent = parent;
                int count = UnityEngine.Random.Range(2,4);
                
                for (int i = 0; i < count; i++)
                {
                    ObjectPool.smokePool.get(transform.position - Vector3.forward);
                }
                
                gameObject.SetActive(false);
            }
            else
            {
                    if (Game.timeSpeed > 1f)
                    {
                        Game.timeSpeed = 1f;
                    }
            }
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!justAesthetic)
        {
            //boat collide
            if (transform.parent == parent)
            {
                // A fire joins a boat only while it is free, so a fire stuck to a player or an
                // island ignores boats.
                if (other.GetComponent<BoatTrigger>() != null)
                {
                    transform.parent = other.transform;

                    timer = 0f;
                    onBoat = true;
                }
            }

            //player trigger
            if (other.GetComponent<PlayerScript>() != null && !other.GetComponent<PlayerScript>().swimming)
            {
                // Each fire burns only one player in its life; playerBurnt is reset only by OnEnable.
                if (!playerBurnt)
                {
                    transform.parent = other.transform;

                    timer = 0f;
                    player = other.GetComponent<PlayerScript>();

                    GetComponent<ScaleDownAndDisable>().ResetScaling();

                    playerBurnt = true;

                    if (Game.timeSpeed > 1f)
                    {
                        Game.timeSpeed = 1f;
                    }
                }
            }

            // An island captures only a fire that holds no player and is not on a boat, but any
            // island contact resets the timer; because OnTriggerStay2D repeats this, smoke keeps
            // coming while the contact lasts.
            if (other.GetComponent<IslandScript>() != null)
            {
                if (player == null && !onBoat)
                {
                    transform.parent = other.transform;
                }

                timer = 0f;
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Repeating the enter logic on every stay lets a fire that starts inside a boat, player or
        // island still attach.
        OnTriggerEnter2D(other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (!justAesthetic)
        {
            if (other.GetComponent<BoatTrigger>() != null)
            {
                // Leaving a boat frees the fire unless it holds a player, and onBoat is cleared
                // either way, so OnDisable no longer burns the boat.
                if (player == null)
                {
                    transform.parent = parent;
                }
                onBoat = false;
            }
        }
    }
}
