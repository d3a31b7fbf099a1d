/*
 * Places this stage's background objects as the backgrounds scroll. setObjData filters
 * GameDataManager.bgobjTable by the current stageId, sorts the rows with objAppearCompare and
 * starts setPreObj, which loads one inactive instance per row in the same order, so index n in
 * preObjes belongs to bgObjData[n]. Start then walks that shared index, moving each instance under
 * bgobjFolder and activating it.
 */
using System;
using System.Collections;
using UnityEngine;

public class BGObjEmitter : MonoBehaviour
{
	
	public Transform preobj;
	public GameObject objPos;
	private BGObjeData[] bgObjData;
	private Emitter emitter;
	public int nextObjDataIndex;
	private int objMaxNum;
	public ArrayList bgObjs;
	public GameObject bgobjFolder;
	public ArrayList preObjes;
	private static readonly float zFix = 0.00001f;
	
	/// <summary>
	/// Activates the preloaded objects in sorted order, each once its phase is reached and the
	/// background has scrolled to its posY. The preload list is filled asynchronously, so each
	/// object waits until preObjes holds it.
	/// </summary>
	private IEnumerator Start ()
	{
		emitter = FindObjectOfType<Emitter> ();
		Backgrounds bg = FindObjectOfType<Backgrounds> ();
		// setObjData must run first, since objMaxNum is taken from the array it builds.
		setObjData ();
		objMaxNum = bgObjData.Length;
		bgObjs = new ArrayList ();
		this.nextObjDataIndex = 0;
		yield return new WaitForSeconds (1f);
		for(;;){
			while (nextObjDataIndex >= objMaxNum) {
				yield return new WaitForEndOfFrame ();
			}
			BGObjeData currentData = bgObjData[nextObjDataIndex];
			while (currentData.phase < bg.currentPhase) {
				nextObjDataIndex++;
				while (nextObjDataIndex >= objMaxNum) {
					yield return new WaitForEndOfFrame ();
				}
				currentData = bgObjData[nextObjDataIndex];
			}
			while (currentData.phase > emitter.currentPhase) {
				yield return new WaitForEndOfFrame ();
			}
			while (preObjes.Count <= nextObjDataIndex) {
				yield return new WaitForEndOfFrame ();
			}
			GameObject g = (GameObject)preObjes [nextObjDataIndex];
			// size is half the sprite's height scaled into world units; a 300-pixel sprite at
			// scale 1 gives 300 * 1 / 100 / 2 = 1.5.
			float size = g.GetComponent <SpriteRenderer>().sprite.rect.height * g.transform.localScale.y / 100f / 2f;
			while (bg.currentPhase < currentData.phase) {
				yield return new WaitForEndOfFrame ();
			}
			while (bg.currentYInPhase <= currentData.posY - size / 6f - 0.1f) {
				yield return new WaitForEndOfFrame ();
				if (currentData.phase != emitter.currentPhase) {
					break;
				}
			}
			float fix = bg.currentYInPhase + size / 6f - currentData.posY;
			g.transform.parent = bgobjFolder.transform;
			// Adding 0.00001 per index keeps objects with equal posZ at distinct depths.
			float z = currentData.posZ + zFix * nextObjDataIndex;
			// Because fix already holds size / 6, the size terms cancel: y equals objPos y minus
			// six times (currentYInPhase - posY) minus 0.01, so an overshoot of 0.05 places the
			// object 0.3 lower.
			Vector3 position = new Vector3 (currentData.posX, objPos.transform.localPosition.y + size - fix * 6f - 0.01f, z);
			g.transform.localPosition = position;
			g.SetActive (true);
			bgObjs.Add (g);
			this.nextObjDataIndex++;
		}
	}
	
	private void setObjData ()
	{
		ArrayList stageObjData = new ArrayList ();
		for (int i = 0; i < GameDataManager.bgobjTable.Length; i++) {
			if (GameDataManager.bgobjTable[i].stageId == GameDataManager.stageId) {
				stageObjData.Add (GameDataManager.bgobjTable [i]);
			}
		}
		stageObjData.Sort(new objAppearCompare());
		bgObjData = (BGObjeData[])stageObjData.ToArray (typeof(BGObjeData));
		StartCoroutine (setPreObj ());
	}
	
	private IEnumerator setPreObj ()
	{
		// preObjes stays null until this first frame has passed; Start only reads it after its
		// one-second wait.
		yield return null;
		this.preObjes = new ArrayList ();
		BGObjImgData[] bgImgs = GameDataManager.bgobjImgTable;
		preobj.gameObject.SetActive (false);
		for (int i = 0; i < bgObjData.Length; i++) {
			BGObjeData currentData = bgObjData [i];
			ResourceRequest request = Resources.LoadAsync ("Prefabs/BGObj/" + bgImgs [currentData.imgId].imgName);
			yield return request;
			GameObject prefab = (GameObject)request.asset;
			GameObject g = (GameObject)Instantiate (prefab, prefab.transform.localPosition, Quaternion.identity);
			g.transform.parent = preobj;
			g.name = prefab.name;
			this.preObjes.Add (g);
		}
	}
}
