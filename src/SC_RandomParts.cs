/*
 * Gives each direct child of a creature a random look at Start.
 */
using UnityEngine;

public class SC_RandomParts : MonoBehaviour {

	public string homunClass;
	public bool isnoFake;
	// Use this for initialization
	void Start () {
		// Iterating a Transform visits only its direct children, so deeper meshes are not
		// randomised.
		foreach (Transform child in transform)
		{
			if (child.transform.GetComponent<SkinnedMeshRenderer> ()!=null) {
				// Random.Range(1,6) picks a material from Mat_1 to Mat_5 in the folder named by
				// homunClass.
				var genMaterial = Resources.Load("Mats/"+homunClass+"/Mat_"+Random.Range(1,6))  as Material;
				child.transform.GetComponent<SkinnedMeshRenderer> ().material = genMaterial;

				//Mentirosos
				if (isnoFake) {
					// The blend shape weights are whole numbers from 0 to 99.
					child.transform.GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (0, Random.Range (0, 100));
					child.transform.GetComponent<SkinnedMeshRenderer> ().SetBlendShapeWeight (1, Random.Range (0, 100));
				}
			}

			if (child.transform.GetComponent<SC_HomunPart> ()!=null) {
				if (child.transform.GetComponent<SC_HomunPart> ().randomLarge) {
					Vector3 currentScale = child.localScale;
					// The child's z scale is multiplied by a value from 1 to 2, and its first
					// child gets a further factor from 1 to 1.5. Child scales multiply, so factors
					// of 1.5 and 1.2 stretch that grandchild 1.8 times in total.
					child.localScale = new Vector3 (currentScale.x, currentScale.y, currentScale.z * Random.Range (1f, 2f));
					if (child.childCount > 0) {
						currentScale = child.GetChild (0).localScale;
						child.GetChild (0).localScale = new Vector3 (currentScale.x, currentScale.y, currentScale.z * Random.Range (1f, 1.5f));
					}
				}
				
			}


		}
	}


}
