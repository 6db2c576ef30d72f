/*
 * Makes a neglected cat chase the object tagged Person. Update runs a countdown while the cat is
 * idle, not eating or drinking, has neither eaten nor drunk, and its hunger or thirst fill is at
 * zero. When the countdown runs out, FindAndBerserk stops CatMovement's coroutines and points
 * CatMovement's destination and path target at the person. Setting LocationSecured lets
 * CatMovement's FixedUpdate carry the chase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeserkCat : MonoBehaviour
{
    public HungerAndThirst hungerAndThirst;
    private SpriteRenderer catSpriteRenderer;
    private CatMovement catMovement;
    public Animator anim;
    GameObject target;
    [Header("Beserk Conditions")]
    public float timeUntilBeserk;
    private float beserkDelay;
    public bool isBeserk;

    private void Start()
    {
        catSpriteRenderer = GetComponent<SpriteRenderer>();
        catMovement = GetComponent<CatMovement>();
        beserkDelay = timeUntilBeserk;
    }
    // Update is called once per frame
    void Update()
    {
        //if cat is hungry/thirsty
        if (!catMovement.LocationSecured && !isBeserk && !anim.GetBool("Eating") && !anim.GetBool("Drinking") && !catMovement.hasCatAte && !catMovement.hasCatDrank)
        {

            // While the outer conditions hold but neither bar is empty, the partial countdown is
            // kept. It restarts from the saved delay only in the else branch.
            if (hungerAndThirst.thirstImage.fillAmount <= 0 || hungerAndThirst.hungerImage.fillAmount <= 0)
            {
                //count down
                timeUntilBeserk -= Time.deltaTime;
                if (timeUntilBeserk <= 0)
                {
                    //beserk & chase person
                    StartCoroutine(FindAndBerserk());
                }

            }
        }
        else
        {
            timeUntilBeserk = beserkDelay;
        }

        //lost the player
        if (isBeserk && target == null)
        {
            // A destroyed target compares equal to null in Unity, so this searches again.
            StartCoroutine(FindAndBerserk());
        }
    }

    private IEnumerator FindAndBerserk()
    {
        catMovement.StopAllCoroutines();
        target = GameObject.FindGameObjectWithTag("Person");
        // Polls every half second until a person exists. Animation and movement change only once
        // one is found.
        while (target == null)
        {
            yield return new WaitForSeconds(0.5f);
            target = GameObject.FindGameObjectWithTag("Person");
        }
        //sets animation
        anim.SetBool("Idle", false);
        anim.SetBool("Berserk", true);
        catSpriteRenderer.sprite = GlobalSpriteStorage.beserkingCat;
        //move to the player
        catMovement.destination = target.transform;
        catMovement.aiSetter.target = target.transform;
        catMovement.speed = 1;
        catMovement.LocationSecured = true;
        isBeserk = true;
    }
}
