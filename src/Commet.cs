/*
 * Spawns copies of the comet prefab under this object at random positions for as long as the
 * coroutine runs, and destroys each copy three seconds after it is created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Commet : MonoBehaviour
{
    public GameObject CommetPrefab;

    public int Rate = 20;

    public Transform UpperBound, RightBound, EndBound;

    private void Start()
    {
        StartCoroutine(GenerateCommets());
    }

    IEnumerator GenerateCommets()
    {
        while (true)
        {
            float x = Random.Range(0, RightBound.position.x + 100);
            float y = Random.Range(100, UpperBound.position.y + 100); 
            float z = Random.Range(-100, EndBound.position.z + 100);
            Destroy(Instantiate(CommetPrefab, new Vector3(x, y, z), Quaternion.identity, transform), 3);
            // The wait is between 0.5/Rate and 1.5/Rate seconds, about 1/Rate on average; with
            // Rate 20 that is 0.025 to 0.075 s.
            yield return new WaitForSeconds(Random.Range(0.5f/Rate, 1.5f/Rate));
        }
    }
}
