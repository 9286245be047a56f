/*
 * Animates a crowd: forever picks a random child of this object and plays the Animation on it and
 * on its first child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudienceControl : MonoBehaviour
{
    // Group of humanoids model
    Transform player;
    public int CheerRate = 5;
    [Header("CPU saving options")]
    public float ActiveDistance = 150f;

    void Start()
    {
        StartCoroutine("AudienceCheer");
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }
    IEnumerator AudienceCheer()
    {
        while(true)
        {
            int id = Random.Range(0,transform.childCount);
            Transform target_child = transform.GetChild(id);
            target_child.GetComponent<Animation>().Play();
            target_child.GetChild(0).GetComponent<Animation>().Play();
            // Integer Random.Range excludes 2, so each pause is 0 or 1/CheerRate seconds, e.g. 0.2
            // s at the default 5.
            yield return new WaitForSeconds((float)Random.Range(0,2)/CheerRate);
        }
    }
    
    
}
