/*
 * Restarts the level when the player drops below the track. Awake sorts all FalloutPoints-tagged
 * positions by z; a coroutine, UpdateRate times a second, follows the player's z through them and
 * compares its height with the line joining the current and next point. Dropping under it calls
 * GameManagrer.Restart and ends the checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FalloutDetect : MonoBehaviour
{
    public int UpdateRate=2;

    Transform player;
    Vector3[] falloutPositions;
    int lastPoint = 0;
    void Awake()
    {
        GameObject[] points = GameObject.FindGameObjectsWithTag("FalloutPoints");
        if(points.Length==0)
        {
            Debug.LogWarning("FalloutDetector: detector is enabled but no points are set.");
            enabled=false;
        }
        falloutPositions=new Vector3[points.Length];
        for(int i=0;i<points.Length;i++)
        {
            falloutPositions[i]=points[i].transform.position;
        }
        //  sort points by z
        for (int i = 0; i <= falloutPositions.Length-2; i++)
        {
            // Bubble sort: each pass moves the largest remaining z toward the end, giving
            // ascending z, which the forward-only lastPoint walk relies on.
            for (int j = 0; j <= falloutPositions.Length-2; j++)
            {
                if (falloutPositions[j].z > falloutPositions[j + 1].z)
                {
                    Vector3 temp = falloutPositions[j + 1];
                    falloutPositions[j + 1] = falloutPositions[j];
                    falloutPositions[j] = temp;
                }
             }
        }
    }

    void Start()
    {
        //player are in falloutPositon[lastpoint]
        player =GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine("ChecksForFallout");
    }
    IEnumerator ChecksForFallout()
    {
        while(true)
        {
            float z = player.position.z;
            //first, player pass one point, make it next point as last one 
            if (lastPoint + 1 < falloutPositions.Length && z > falloutPositions[lastPoint + 1].z)
            {
                // Advances at most one point per check, so skipping several points takes several
                // checks to catch up.
                lastPoint++;
                Debug.Log("Currently at point" + (lastPoint + 1));
            }

            float tan;
            if (lastPoint + 1 >= falloutPositions.Length)
                tan = 0;
            else
            {
                //  y-y1=m(x-x1)
                Vector3 p1 = falloutPositions[lastPoint];
                Vector3 p2 = falloutPositions[lastPoint + 1];
                // Slope of height over z, e.g. p1 (y 0, z 0) and p2 (y -10, z 50) give -0.2.
                tan = (p2.y - p1.y) / (p2.z - p1.z);
            }

            // With that slope and z 25 the threshold is -5; past the last point the line is flat
            // at its height.
            float yThreshold = falloutPositions[lastPoint].y + tan * (z - falloutPositions[lastPoint].z);
            
            if (player.transform.position.y < yThreshold)
            {
                FindObjectOfType<GameManagrer>().Restart();
                Debug.Log("FalloutDetector: Player fallout -- threshold: " + yThreshold);
                StopCoroutine("ChecksForFallout");
            }
            yield return new WaitForSeconds(1f/UpdateRate);
        }
    }
}
