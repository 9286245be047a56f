/*
 * Finish line: finds the player (a "Player" child of any ancestor, else any object named Player),
 * reveals its child once the player is within 2000 units of it along z, and on player contact wins
 * the level with particles and a camera stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndLine : MonoBehaviour
{
    Transform player;
    public GameObject child;
    public GameObject CrossLineEffect; 
    // Start is called before the first frame update
    public void Start()
    {
        for(Transform p =transform.parent;p!=null;p=p.parent)
        {
            player=p.Find("Player");
            if(player!=null)
            {
                break;
            } 
        }
        if(player==null)
        {
            player=GameObject.Find("Player").transform;
        }
        child.SetActive(false);
        StartCoroutine(CheckPlayerPos());
    }
    IEnumerator CheckPlayerPos()
    {
        // Rechecked each second by restarting the coroutine; a line at z 2500 appears once the
        // player passes z 500.
        if(transform.position.z<player.position.z+2000)
        {
            child.SetActive(true);
            StopCoroutine(CheckPlayerPos());
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(CheckPlayerPos());
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Player")
        {
            FindObjectOfType<GameManagrer>().GameWon();
            var pos=other.transform.position;

            Instantiate(CrossLineEffect,pos,Quaternion.identity).GetComponent<ParticleSystem>().Play();
            FindObjectOfType<CameraFollow>().Cease(Vector3.forward*0.1f);
            
        }
    }
}
