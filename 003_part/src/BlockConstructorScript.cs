/*
 * Keeps six level blocks in slots stacked blockHeight apart around the player and scatters stars
 * over them. Main finds the player and calls init, which sets slots 1 to 4 from -blockHeight
 * upward, then slot 0 below and slot 5 above. Each Update turns the player's height into a slot
 * with getCurrentBlockIndex; on reaching 3, castNextBlock parks slot 1, shifts the slots down and
 * fills 0 and 5 relative to the new blocks[2], then stars spawn around slot 5 and stars far below
 * are destroyed. Blocks are reused objects: freeBlock moves them away, and chooseNextBlock uses
 * isBlockFree to pick only objects not already in a slot.
 */
using UnityEngine;

public class BlockConstructorScript : MonoBehaviour {
	public Transform starPrefab;
	public Transform starBigPrefab;
	public GameObject emptyBlock;
	public GameObject bottomBlock;
	public GameObject[] random;
	public float blockHeight = 15;
	public GameObject[] blocks;
	public int blockIndex = 0;
	public playerphysics playerPhysics;
	public GameObject player;
	public GameObject[] destroyList;
	public Vector3[] sideVertsArr = new Vector3[5];
	public UnityScript.Lang.Array starArr = new UnityScript.Lang.Array();

	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// getCurrentBlockIndex returns whole numbers, so equality means the player has not changed
		// slot.
		if (blockIndex == getCurrentBlockIndex ())
			return;
		blockIndex = (int)getCurrentBlockIndex ();
		// Only reaching slot 3, one block above blocks[2], shifts the window; lower slots just
		// record the index.
		if (blockIndex < 3)
			return;

		castNextBlock();
		setBlocksZ ();
		// blocks[2] is now the old blocks[3], so the index falls back to 2.
		blockIndex = (int)getCurrentBlockIndex ();
		int starNum = Random.Range (3, 6);
		for (int i = 0; i < starNum; i ++)
			castStar (blocks[5].transform.position.y);
		int r = 20;
		if (starArr.length < r)
			r = starArr.length;
		for (int i = 0; i < r; i ++) {
			GameObject obj = null;
			object item = starArr[i];
			if (!(item is GameObject))
				item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(GameObject));
			obj = (GameObject)item;
			if (obj != null) {
				if (player.transform.position.y - obj.transform.position.y > 100) {
					starArr.RemoveAt (i);
					Destroy (obj);
					// RemoveAt moves the next star into index i and shortens the list, so the index
					// and the bound step back with it.
					i --;
					r --;
				}
			}
		}
	}
	
	public virtual void castStar (float blockY) {
		float borderX = -6;
		float max = -borderX;
		float x = Random.Range (borderX, max);
		float y = Random.Range (blockY - 8, blockY + 8);
		Transform star = null;
		// Integer Random.Range excludes its maximum, and of 0 to 5 only 0 and 4 pass, so two draws
		// in six give a big star.
		if (Random.Range (0, 6) % 4 == 0)
			star = (Transform)Instantiate (starBigPrefab, new Vector3 (x, y, 0), Quaternion.identity);
		else
			star = (Transform)Instantiate (starPrefab, new Vector3 (x, y, 0), Quaternion.identity);
		star.eulerAngles = new Vector3 (0, 180, 0);
		Vector3 starPos = star.position;
		starPos.z = 10f;
		star.position = starPos;
		starArr.Add (star.gameObject);
	}
	
	public virtual bool checkStarPos (float x, float y, Vector3 vert) {
		Vector3 dir = new Vector3(0, 0, -1);
		Vector3 pos = new Vector3 (x, y, 15) + vert; 
		float dist = 40;
		// Mask 1 selects layer 0 only.
		int layerMask = 1;
		RaycastHit hit;
		if (Physics.Raycast ((pos), dir, out hit, dist, layerMask)) {
			activeobjectinterface script =(activeobjectinterface)hit.collider.gameObject.GetComponent ("activeobjectinterface");
			if (script != null && script.getActiveObjectId () > 1)
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Slot 5 keeps its object until castTopBlock replaces it, so isBlockFree still excludes the
	/// old top block.
	/// </summary>
	public virtual void castNextBlock () {
		freeBlock (1);
		blocks [1] = blocks [2];
		blocks [2] = blocks [3];
		blocks [3] = blocks [4];
		blocks[4] = blocks[5];
		castBottomBlock ();
		castTopBlock ();
	}
	
	public virtual void castTopBlock () {
		// With blockHeight 15 and blocks[2] at 30, the top block goes to 75 and castBottomBlock
		// puts slot 0 at 0.
		float height = blocks [2].transform.position.y + 3 * blockHeight;
		setBlock (chooseNextBlock (), 5, height);
	}

	public virtual void castBottomBlock () {
		freeBlock (0);
		float height = blocks [2].transform.position.y - 2 * blockHeight;
		setBlock (bottomBlock, 0, height);
	}
	
	public virtual void castRandomBottomBlock () {
		freeBlock (0);
		float height = blocks [2].transform.position.y - 2 * blockHeight;
		setBlock (chooseNextBlock (), 0, height);
	}
	
	public virtual void freeBlock (int index) {
		if (blocks [index] == null)
			return;
		Vector3 pos = blocks [index].transform.position;
		pos.x = pos.x + 50000;
		pos.y = pos.y + 10000;
		pos.z = pos.z - 100;
		blocks [index].transform.position = pos;
		blocks [index] = null;
	}
	
	public virtual void setBlocksZ () {
		// z runs from 0.04 at slot 5 to 0.24 at slot 0, so each slot has its own depth.
		Vector3 pos = blocks [5].transform.position;
		pos.z = 0.04f;
		blocks [5].transform.position = pos;
		pos = blocks [4].transform.position;
		pos.z = 0.08f;
		blocks [4].transform.position = pos;
		pos = blocks [3].transform.position;
		pos.z = 0.12f;
		blocks [3].transform.position = pos;
		pos = blocks [2].transform.position;
		pos.z = 0.16f;
		blocks [2].transform.position = pos;
		pos = blocks [1].transform.position;
		pos.z = 0.2f;
		blocks [1].transform.position = pos;
		pos = blocks [0].transform.position;
		pos.z = 0.24f;
		blocks [0].transform.position = pos;
	}

	public virtual void restart () {
		for (int i = 0; i < blocks.Length; i ++) {
			Vector3 pos = blocks[i].transform.position;
			pos.x = 9000;
			pos.z = -100;
			blocks[i].transform.position = pos;
		}
		init ();
		player.transform.position = Vector3.zero;
	}
	public virtual void init () {
		// Cleared so the freeBlock(0) inside castRandomBottomBlock does not park a stale object.
		blocks [0] = null;
		setBlock (bottomBlock, 1, -blockHeight);
		setBlock (emptyBlock, 2, 0);
		castStar (blocks [2].transform.position.y);
		setBlock (chooseNextBlock (), 3, blockHeight);
		castStar (blocks [3].transform.position.y);
		setBlock (chooseNextBlock (), 4, 2 * blockHeight);
		castStar (blocks [4].transform.position.y);
		blocks [5] = null;
		castRandomBottomBlock ();
		castTopBlock ();
		setBlocksZ ();
		blockIndex = 2;
	}

	public virtual void setBlock (GameObject block, int index, float height) {
		if (block == null)
			Debug.Log (index + ", " + height);
		else {
			block.transform.position = new Vector3 (0, height, 0);
			blocks [index] = block;
		}
	}
	
	public virtual GameObject chooseNextBlock () {
		// With 12 entries a draw of 41.7 gives 5; indices 5, 6, 9 and 10 are re-drawn from time,
		// so at Time.time 9 it becomes (3 + 5) % 12 = 8.
		int rand = (int)(Random.Range (0f, 100f) % random.Length);
		if (rand == 5 || rand == 6 || rand == 9 || rand == 10)
			rand = (int)((Time.time / 3 + rand) % random.Length);
		// Probes forward with wraparound; the loop ends only once it finds an entry held by no
		// slot.
		while (!isBlockFree (random [rand]))
			rand = ++rand % random.Length;
		return random [rand];
	}
	
	public virtual bool isBlockFree (GameObject obj) {
		for (int i = 0; i < blocks.Length; i ++)
			if (blocks [i] == obj)
				return false;
		return true;
	}
	
	public virtual float getCurrentBlockIndex () {
		float res = 0;
		// With blockHeight 15 and blocks[2] at 0, a player at 20 gives 1 - 0 + 2 = 3; after the
		// shift blocks[2] is at 15 and the result is 2. The result is clamped to 0..5.
		res = Mathf.Floor ((player.transform.position.y - blocks [2].transform.position.y) / blockHeight) - Mathf.Floor (blocks [2].transform.position.y % blockHeight);
		res += 2;
		if (res < 0)
			res = 0;
		if (res > 5)
			res = 5;
		return res;
	}

	public virtual void Main () {
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent ("playerphysics");
		sideVertsArr [0] = new Vector3 (0, 0, 0);
		sideVertsArr [1] = new Vector3 (1, 0, 0);
		sideVertsArr [2] = new Vector3 (-1, 0, 0);
		sideVertsArr [3] = new Vector3 (0, 1, 0);
		sideVertsArr [4] = new Vector3 (0, -1, 0);
		init();
    }
}
