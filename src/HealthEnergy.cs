/*
 * Tracks the player's health and energy on a 0–10 scale and reacts to what the character
 * controller bumps into. Collisions with objects tagged InteractionObj go through ModiffyHealth
 * and start timed coroutines (trap, knock-back, stun, car hit) that take control away from
 * ThirdPController and later give it back. lastHit is the shared cooldown clock: damage and each
 * hazard coroutine write it, and the hazard branches fire only once enough seconds have passed
 * since it. Energy refills on a self-restarting coroutine that pauses while Update sees energy
 * falling. GodMode blocks damage while ChangeColor flashes the model's material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HealthEnergy : MonoBehaviour {
	public float energy = 10;
	public float health = 10;
    bool restoreEnergy = false;
    Material material;
    Animator animator;

    /// <summary>
    /// Health as a fraction of the 10-point maximum, e.g. 7.5 gives 0.75; it can drop below 0
    /// because damage is never floored.
    /// </summary>
    public float Health01
    {
        get
        {
            return health / 10f;
        }
    }

    /// <summary>
    /// Same scaling for energy; only AddEnergy clamps at 10, so ModifyEnergy can push this above 1
    /// or below 0.
    /// </summary>
    public float Energy01
    {
        get
        {
            return energy / 10f;
        }
    }

    void Awake()
    {
        GameLogic.player = gameObject;
        // Seeds lastEnergy so the first Update compares against the real starting energy.
        lastEnergy = energy;
    }

    void Start()
    {
        // Uses sharedMaterial, so the colors ChangeColor sets apply to the material asset and
        // every renderer using it.
        material = transform.Find("model/los_plaszcz").GetComponent<SkinnedMeshRenderer>().sharedMaterial;
        animator = GetComponent<Animator>();
        controller = GetComponent<ThirdPController>();
        sl = GameObject.FindGameObjectWithTag("Player").GetComponent<SoundsLos>();
        StartCoroutine("AddEnergy");
    }

    public void ModifyEnergy(float i)
    {
        energy += i;
    }

    public float energyRecovering = 1;
    void Update()
    {

        // deplating marks a frame in which energy fell; AddEnergy skips its refill tick while it
        // is set.
        if (energy < lastEnergy)
            deplating = true;
        else
            deplating = false;

        lastEnergy = energy;
    }

    IEnumerator AddEnergy()
    {
        // The wait is 1/energyRecovering seconds: 1 gives one point per second, 2 gives one point
        // every 0.5 s.
        yield return new WaitForSeconds(1 / energyRecovering);
        if (!deplating)
            energy++;
        if (energy >= 10)
            energy = 10;
        // Restarts itself instead of looping, so the refill keeps running for the object's whole
        // life.
        StartCoroutine("AddEnergy");
    }

    /// <summary>
    /// Damage variant without the hit sound or log; on death it plays the death animation outside
    /// the Bonus level and respawns only inside it.
    /// </summary>
    public void ModiffyHealthKupka(float val)
    {
        if (!animator.dead)
        {
            // Healing ignores GodMode; any val of 0 or less counts as a hit, so 0 still stamps
            // lastHit and spawns the particle.
            if (val > 0)
                health += val;
            else
            {
                if (!GodMode)
                {
                    lastHit = Time.time;

                    health += val;

                    GameObject k = (GameObject)Instantiate(PrefabsManager.instance.hitParticle, transform.localPosition + new Vector3(0, 1.8f, 0), Quaternion.identity);
                    Destroy(k, 2f);
                }
            }


            if (health > 10)
                health = 10;
            if (health <= 0)
            {
                if (Application.loadedLevelName != "Bonus")
                    animator.Smierc();
                else
                    GameLogic.instance.ReSpawnPlayer();
            }
        }
    }

    /// <summary>
    /// Main health change used by every collision branch. Positive values heal; others are blocked
    /// in GodMode and otherwise set lastHit, spawn a 2 s hit particle 1.8 units above the player
    /// and play the hit sound.
    /// </summary>
    public void ModiffyHealth(float val)
    {
        if (!animator.dead)
        {
            if (val > 0)
                health += val;
            else
            {
                if (!GodMode)
                {
                    lastHit = Time.time;

                    health += val;

                    GameObject k = (GameObject)Instantiate(PrefabsManager.instance.hitParticle, transform.localPosition + new Vector3(0, 1.8f, 0), Quaternion.identity);
                    Destroy(k, 2f);
                    Debug.Log(k.transform.position);

                    sl.PlayHit();
                }
            }


            // Example: health 9.5 healed by 2 becomes 11.5 and is clamped back to 10.
            if (health > 10)
                health = 10;
            if (health <= 0)
            {
                // In Bonus, death plays the dead and rotate animations and enables the fire effect
                // instead of respawning.
                if (Application.loadedLevelName == "Bonus")
                {
                    dead.Play();
                    rotate.Play();
                    fire.gameObject.SetActive(true);
                }
                else
                {
                    animator.Smierc();
                    Debug.Log("Respawn health");
                    GameLogic.instance.ReSpawnPlayer();
                }
            }
        }
    }
    bool deplating = false;
    bool tryAgain = false;


    /// <summary>
    /// Draws a centered 160x20 Try again button while tryAgain is set; clicking reloads the current
    /// level and hides the button.
    /// </summary>
    void OnGUI()
    {
        if (tryAgain)
        {
            if (GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2, 160, 20), "Try again"))
            {
                Loading_Screen.instance.LoadLevel(Application.loadedLevel);
                tryAgain = false;
            }
        }
    }
    /// <summary>
    /// Shows the retry button and frees the cursor, then after 4 s stores LOAD = 1 in PlayerPrefs.
    /// </summary>
    IEnumerator Respawn()
    {
        tryAgain = true;
        Screen.showCursor = true;
        Screen.lockCursor = false;
        yield return new WaitForSeconds(4f);
        PlayerPrefs.SetInt("LOAD", 1);
    }



    /// <summary>
    /// ChangeColor holds this true for the length of its flash; while true, ModiffyHealth and
    /// ModiffyHealthKupka ignore damage.
    /// </summary>
    public bool GodMode = false;

    /// <summary>
    /// For 2 s the green and blue channels swing between about 0 and 1 at 5 units per second (a
    /// full 1 to 0 sweep takes 0.2 s), tinting the material red; then the color eases to a grey of
    /// about 0.6 and GodMode ends.
    /// </summary>
    IEnumerator ChangeColor()
    {
        float red = 1;
        GodMode = true;
        float time = 0;
        bool direct = true;
        while (time < 2f)
        {
            if (direct)
            {
                red -= Time.deltaTime * 5;
                if (red < 0)
                    direct = false;
            }
            else
            {
                red += Time.deltaTime * 5;
                if (red > 1)
                    direct = true;
            }

            time += Time.deltaTime;
            material.SetColor("_Color", new Color(1, red, red));
            yield return true;
        }
        while (red < 0.6)
        {
            red += Time.deltaTime * 5;
            material.SetColor("_Color", new Color(red, red, red));
            yield return true;
        }
        while (red > 0.6)
        {
            red -= Time.deltaTime * 5;
            material.SetColor("_Color", new Color(red, red, red));
            yield return true;
        }
        GodMode = false;
    }





    /// <summary>
    /// Time of the last damage or hazard; Wnyki waits 7 s and ObstacleBig and Glazy wait 3 s from
    /// it before hurting again.
    /// </summary>
    float lastHit = 0;
    public Animation dead;
    public Animation rotate;
    public ParticleSystem fire;
    bool inwnyki = false;
    ThirdPController controller;
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.tag == "InteractionObj")
        {
            switch (hit.gameObject.GetComponent<InteractionObj>().type)
            {
                case InteractionObj.ObjType.Star:
                    break;

                case InteractionObj.ObjType.Wnyki:
                    // inwnyki keeps a second trap from starting while StopLos is still running.
                    if (!inwnyki && Time.time - lastHit > 7)
                    {
                        AudioManager.PlayWnyki();
                        hit.gameObject.GetComponent<InteractionObj>().animatinWnyki();
                        wnyki = hit.gameObject.GetComponent<InteractionObj>();
                        ModiffyHealth(-1f);
                        // Only a hit that leaves the player alive traps him.
                        if (health > 0)
                        {
                            StartCoroutine(StopLos());
                            inwnyki = true;
                        }
                    }
                    break;

                case InteractionObj.ObjType.ObstacleBig:
                    if (Time.time - lastHit > 3)
                    {
                        ModiffyHealth(-1f);
                        // The knock-back runs only if the hit did not kill the player.
                        if (!animator.dead)
                        {
                            animator.Belki();
                            StartCoroutine(Belki());
                        }
                    }
                    break;

                // Food branches have no cooldown check, unlike the hazards.
                case InteractionObj.ObjType.EatSmall:
                    ModiffyHealth(1f);
                    break;

                case InteractionObj.ObjType.EatMedium:
                    ModiffyHealth(2f);
                    break;

                case InteractionObj.ObjType.EatBig:
                    ModiffyHealth(3f);
                    break;

                case InteractionObj.ObjType.Beehive:
                    break;


                case InteractionObj.ObjType.Glazy:
                    if (Time.time - lastHit > 3)
                    {
                        ModiffyHealth(-1f);
                        animator.Glazy();
                        StartCoroutine(Glazy());
                    }
                    break;

                case InteractionObj.ObjType.None:
                    break;

                case InteractionObj.ObjType.heavenStone:
                    this.ModiffyHealth(-0.1f);
                    // Destroying the stone's parent removes the stone with it, so the same stone
                    // cannot hit twice.
                    Destroy(hit.transform.parent.gameObject);
                    break;

                default:
                    break;
            }
        }
    }

    InteractionObj wnyki;
    /// <summary>
    /// Traps the player until InputManager.bjump has been seen on 10 frames, disabling control and
    /// updating the countdown text on each press; lastHit is refreshed every frame so hazard
    /// cooldowns count from release.
    /// </summary>
    private IEnumerator StopLos()
    {
        int k = 10;
        animator.SidlaStart();
        UI.instance.Showtext(TextManager.GetText("WNYKI") + " " + k + " " + TextManager.GetText("WNYKI_END"), AvatarM.Mucha);
        controller.SetControl(false);
        
        while (k > 0)
        {
            yield return 0;
            if (InputManager.bjump)
            {
                k--;
                UI.instance.Showtext(TextManager.GetText("WNYKI") + " " + k + " " + TextManager.GetText("WNYKI_END"), AvatarM.Mucha);

            }
            lastHit = Time.time;
        }
        animator.SidlaEnd();
        UI.instance.Showtext(string.Empty, AvatarM.Mucha);
        controller.SetControl(true);
        inwnyki = false;
    }

    public void HitByAuto(Transform auto)
    {
        // SuperLos survives a car with 1 damage and a stagger; any other player object loses all
        // remaining health, e.g. 7 passes -7 and reaches 0, unless GodMode is on.
        if (gameObject.name == "SuperLos")
        {
            StartCoroutine(HitAuto(auto));
        }
        else
        {
            AudioManager.PlayHitByAuto();
            ModiffyHealth(-health);
        }
    }

    IEnumerator HitAuto(Transform auto)
    {        HelpClass.LookAt2d(transform, auto.position);
        // The sign of HelpClass.VectorDirection for the car's forward and the car-to-player vector
        // picks which AutoHit variant plays.
        if (HelpClass.VectorDirection(auto.forward, transform.position - auto.position, Vector3.up) < 0)
        {
            animator.AutoHit(true);
        }
        else
        {
            animator.AutoHit(false);
        }

        // Control is off for 2 s in total, with the horn at the 1 s mark.
        controller.SetControl(false);

        AudioManager.PlayHitByAuto();
        ModiffyHealth(-1f);

        yield return new WaitForSeconds(1f);

        AudioManager.PlayKlakson();
        yield return new WaitForSeconds(1f);
        controller.SetControl(true);
    }
    SoundsLos sl;
    /// <summary>
    /// Stun: control is off for 4 s, and lastHit is set at both ends so the 3 s cooldown starts
    /// after recovery.
    /// </summary>
    IEnumerator Glazy()
    {
        lastHit = Time.time;
        controller.SetControl(false);
        yield return new WaitForSeconds(4f);
        lastHit = Time.time;
        controller.SetControl(true);
    }

    float lastEnergy = 0;
    /// <summary>
    /// Knock-back: move starts at half the backward vector and shrinks by 0.8 each frame, so
    /// however many frames fit in the 1 s the total push stays under 0.5 / (1 - 0.8) = 2.5 units;
    /// control returns after a further second.
    /// </summary>
    IEnumerator Belki()
    {
        lastHit = Time.time;
        controller.SetControl(false);

        CharacterController cc = GetComponent<CharacterController>();
        Vector3 move = -transform.forward / 2;
        float timer = 0;
        while (timer < 1)
        {
            timer += Time.deltaTime;
            cc.Move(move);
            move *= 0.8f;
            yield return 0;
        }
        yield return new WaitForSeconds(1f);

        lastHit = Time.time;
        controller.SetControl(true);
    }
}
