/*
 * Spawns one random item at a time. While isThereItem is false it accumulates time, and NoItem
 * clears the flag to allow the next spawn.
 */
using UnityEngine;

public class ItemMgr : MonoBehaviour {
    public Transform tr;
    public GameObject[] items;
    public bool isThereItem;

    float nowTime;

	// Use this for initialization
	void Start () {
        tr = GetComponent<Transform>();
	}

    public void NoItem() {
        isThereItem = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (!isThereItem) {
            nowTime += Time.deltaTime;
            // The threshold is redrawn each frame as 5, 6 or 7 seconds, so spawns land roughly 5–7
            // s apart.
            if (nowTime > Random.Range(5, 8)) {
                nowTime = 0;
                float randomPosX = Random.Range(-13, 13);
                float randomPosY = Random.Range(-13, 13);
                Vector3 randomPosition = new Vector3(randomPosX, randomPosY, -0.1f);

                Instantiate(items[Random.Range(0, 13)], randomPosition, tr.rotation);
                isThereItem = true;
            }
        }
	}
}
