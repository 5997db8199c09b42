/*
 * Represents one rotatable tile whose flags and IDs decide which child images show and which
 * tweened spinners turn. Setting HasWater swaps the wet and dry images, freshens or dries the
 * sprout on end tiles, and starts or stops the pollution, purifier and fan spins. The other
 * setters show or hide their matching objects. rotate turns the tile in 60-degree steps and
 * updates shared counters on GameScript. HasWater reads IsEnd, hasPolution, hasPurifier and the
 * IDs, so set those before water for the images to match.
 */
using UnityEngine;
using UnityEngine.UI;


public class Soil : MonoBehaviour {

	public bool hasWater;
	public bool isEnd;
	public bool hasPurifier;
	public bool hasPolution;
	public bool hasDoor;
	public int rotation;
	public int soilID;
	public int purifierID;
	public int polutionID;


	public GameObject hasWaterImg;
	public GameObject noWaterImg;
	public GameObject sproutImg;
	public GameObject polution;
	public GameObject purifier;
	public GameObject dirty;
	public GameObject fan;


	public BoxCollider2D collisionCheck;


	// Update is called once per frame
	void Update () {


	}

	public void rotate(){
	
		// A non-end tile with soilID 0 never turns. An end tile turns whatever its ID.
		if (!isEnd && SoilID == 0) {
			return;		
		}

		if (GameScript.isGameOver) {
			return;
		}

		// With a rotate limit and none left, the turn is refused. Without a limit, the count does
		// not have to be positive.
		if (GameScript.hasRotateCount && GameScript.rotateCount <= 0) {
			return;
		}

		transform.Rotate (0, 0, -60);

		// The count drops only while positive, so without a limit it never goes further below
		// zero.
		if (GameScript.rotateCount > 0) {
			GameScript.rotateCount--;
		}

		// Counts every accepted turn, limited or not.
		GameScript.rotated++;
	}





	public bool HasWater {
		get{ return hasWater;}
		set{ hasWater = value;

			//Water delivery for 元器件
			if (hasWaterImg != null) {
				if (hasWater) {
					hasWaterImg.SetActive (true);
					noWaterImg.SetActive(false);
					// Only an unpolluted end tile (polutionID 0) freshens. A polluted end tile
					// stays dry even when watered.
					if (IsEnd && polutionID == 0) {
						sproutImg.transform.Find("dry").gameObject.SetActive (false);
						sproutImg.transform.Find("fresh").gameObject.SetActive (true);
					}
					if (hasPolution) {
						noWaterImg.transform.Find ("extra").gameObject.SetActive (false);
						hasWaterImg.transform.Find ("extra").gameObject.SetActive (true);
						rotatePolution ();
					}
					if (hasPurifier) {
						noWaterImg.transform.Find ("extra").gameObject.SetActive (false);
						hasWaterImg.transform.Find ("extra").gameObject.SetActive (true);
						// The purifier spins when its ID matches the pollution ID or is 5. For
						// example, purifier 3 on pollution 3 spins, and purifier 3 on pollution 2
						// does not.
						if (purifierID == polutionID || purifierID == 5) {
							rotatePurifier ();
						}

					}
					// Only soilID 14 starts the fan here. Nothing in this setter stops it.
					if (soilID == 14) {
						rotateFan ();
					}
					

				} else {
					hasWaterImg.SetActive (false);
					noWaterImg.SetActive(true);
					if (IsEnd) {
						sproutImg.transform.Find("dry").gameObject.SetActive (true);
						sproutImg.transform.Find("fresh").gameObject.SetActive (false);
					}
					if (hasPolution) {
						noWaterImg.transform.Find ("extra").gameObject.SetActive (true);
						hasWaterImg.transform.Find ("extra").gameObject.SetActive (false);
						// The spinner stops only if every child under dirty is inactive. Any
						// active child keeps it turning after water is lost.
						bool dirty_stop = true;

						foreach (Transform child in dirty.transform) {
							if (child.gameObject.activeSelf) {
								dirty_stop = false;
							}
						}
						if (dirty_stop) {
							stopRotatePolution ();
						}
					}
					if (hasPurifier) {
						noWaterImg.transform.Find ("extra").gameObject.SetActive (true);
						hasWaterImg.transform.Find ("extra").gameObject.SetActive (false);

						bool dirty_stop = true;

						foreach (Transform child in dirty.transform) {
							if (child.gameObject.activeSelf) {
								dirty_stop = false;
							}
						}
						if (dirty_stop) {
							stopRotatePurifier ();
						}
						

					}




				}

			}
		}
	}

	/// <summary>
	/// The isActiveAndEnabled guard keeps a running tween from being restarted. The tween is set to
	/// one full clockwise turn over one second, then enabled and rewound.
	/// </summary>
	public void rotatePolution(){
		if (polution != null && !polution.GetComponent<TweenRotation> ().isActiveAndEnabled && polution.activeSelf) {
			polution.GetComponent<TweenRotation> ().from = new Vector3 (0, 0, 0);
			polution.GetComponent<TweenRotation> ().to = new Vector3 (0, 0, -360);
			polution.GetComponent<TweenRotation> ().duration = 1.0f;
			polution.GetComponent<TweenRotation> ().PlayForward ();
			polution.GetComponent<TweenRotation> ().enabled = true;
			polution.GetComponent<TweenRotation> ().ResetToBeginning ();
		}
	}
	/// <summary>
	/// Acts only while the tween runs. It disables the tween and rewinds it so a later start begins
	/// fresh.
	/// </summary>
	public void stopRotatePolution(){
		if (polution != null && polution.GetComponent<TweenRotation> ().isActiveAndEnabled && polution.activeSelf) {

			polution.GetComponent<TweenRotation> ().enabled = false;
			polution.GetComponent<TweenRotation> ().ResetToBeginning ();

		}
	}

	public void rotatePurifier(){
		if (purifier != null && !purifier.GetComponent<TweenRotation> ().isActiveAndEnabled && purifier.activeSelf) {
			purifier.GetComponent<TweenRotation> ().from = new Vector3 (0, 0, 0);
			purifier.GetComponent<TweenRotation> ().to = new Vector3 (0, 0, -360);
			purifier.GetComponent<TweenRotation> ().duration = 1.0f;
			purifier.GetComponent<TweenRotation> ().PlayForward ();
			purifier.GetComponent<TweenRotation> ().enabled = true;
			purifier.GetComponent<TweenRotation> ().ResetToBeginning ();
		}
	}
	public void stopRotatePurifier(){
		if (purifier != null && purifier.GetComponent<TweenRotation> ().isActiveAndEnabled && purifier.activeSelf) {

			purifier.GetComponent<TweenRotation> ().enabled = false;
			purifier.GetComponent<TweenRotation> ().ResetToBeginning ();

		}
	}

	/// <summary>
	/// Unlike the pollution and purifier versions, this one does not check that the fan object is
	/// active.
	/// </summary>
	public void rotateFan(){
		if (fan != null && !fan.GetComponent<TweenRotation> ().isActiveAndEnabled) {
			fan.GetComponent<TweenRotation> ().from = new Vector3 (0, 0, 0);
			fan.GetComponent<TweenRotation> ().to = new Vector3 (0, 0, -360);
			fan.GetComponent<TweenRotation> ().duration = 1.0f;
			fan.GetComponent<TweenRotation> ().PlayForward ();
			fan.GetComponent<TweenRotation> ().enabled = true;
			fan.GetComponent<TweenRotation> ().ResetToBeginning ();
		}
	}
	public void stopRotateFan(){
		if (fan != null && fan.GetComponent<TweenRotation> ().isActiveAndEnabled) {

			fan.GetComponent<TweenRotation> ().enabled = false;
			fan.GetComponent<TweenRotation> ().ResetToBeginning ();

		}
	}

	/// <summary>
	/// Shows or hides the sprout only. The dry and fresh children are set by HasWater and
	/// PolutionID.
	/// </summary>
	public bool IsEnd {
		get{ return isEnd;}
		set{ isEnd = value;
			//isEnd delivery for 元器件
			if (sproutImg != null) {
				if (isEnd) {
					sproutImg.SetActive (true);
				} else {
					sproutImg.SetActive (false);
				}
			}
		}
	}

	public bool HasPurifier {
		get{ return hasPurifier;}
		set{ hasPurifier = value;
			//HasPurifier delivery for 元器件
			if (purifier != null) {
				if (hasPurifier) {
					purifier.SetActive (true);
				} else {
					purifier.SetActive (false);
				}
			}
		}
	}

	public bool HasPolution {
		get{ return hasPolution;}
		set{ hasPolution = value;
			//HasPolution delivery for 元器件
			if (polution != null) {
				if (hasPolution) {
					polution.SetActive (true);
				} else {
					polution.SetActive (false);
				}
			}
		}
	}

	public bool HasDoor {
		get{ return hasDoor;}
		set{ 
			hasDoor = value;

		}
	}

	public int Rotation {
		get { return rotation;}
		set { rotation = value;
		}
	}


	public int SoilID {
		get { return soilID;}
		set { soilID = value;
		}
	}

	public int PurifierID {
		get { return purifierID;}
		set { purifierID = value;
		}
	}

	public int PolutionID {
		get { return polutionID;}
		set { polutionID = value;

			// A nonzero ID dries an end tile's sprout. Zero hides every dirty child and leaves the
			// sprout as it was.
			if (polutionID != 0) {
				if (IsEnd) {
					sproutImg.transform.Find("dry").gameObject.SetActive (true);
					sproutImg.transform.Find("fresh").gameObject.SetActive (false);
				}
				// Dirty children are turned on only while hasPolution is false.
				if (dirty != null && !hasPolution) {
					foreach (Transform child in dirty.transform) {
						child.gameObject.SetActive (true);
					}
				}
			} else if (dirty != null) {
				foreach (Transform child in dirty.transform) {
					child.gameObject.SetActive (false);
				}
			}

		}
	}
}
