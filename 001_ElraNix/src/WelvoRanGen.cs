/*
 * Exports the placed furniture as a JSON string. For each FurnitureIcon whose mModelInfo5 has at
 * least one clone, it writes the product id and, for each clone, its world position and its Euler
 * rotation in degrees. Icons without clones are skipped, so no model has an empty instance array.
 * It returns null when FurnitureIconList.instance is missing and logs the result otherwise.
 */
using System.Text;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class WelvoRanGen : MonoBehaviour
{
    public static string exportWelvoRaJson() {
		if (FurnitureIconList.instance == null)
			return null;
		List<FurnitureIcon> furniture_icons = FurnitureIconList.instance.furniture_icons;
		int iconNum = furniture_icons.Count;



		StringBuilder stringBuilder = new StringBuilder ();
		JsonWriter writer = new JsonWriter (stringBuilder);

		writer.WriteObjectStart ();   // {
		writer.WritePropertyName ("models");
		writer.WriteArrayStart ();// [

		for (int i = 0; i < iconNum; ++i) {
			if (furniture_icons [i].mModelInfo5 == null) {
				continue;
			} 
			 
			if (furniture_icons [i].mModelInfo5.clone_objs == null) {
				continue;
			}

			if (furniture_icons [i].mModelInfo5.clone_objs.Count == 0) {
				continue;
			}

			writer.WriteObjectStart ();   // {
			writer.WritePropertyName ("productId");
			writer.Write (furniture_icons [i].mModelInfo5.para.product_id);

			writer.WritePropertyName ("instance");
			writer.WriteArrayStart ();// [

			int numInstances = furniture_icons [i].mModelInfo5.clone_objs.Count;
			for (int j = 0; j < numInstances; ++j) {
				writer.WriteObjectStart ();   // {   clone_objs element

				GameObject instance = furniture_icons [i].mModelInfo5.clone_objs [j];

				// Each position and rotation is a one-element array holding an object, e.g.
				// "position":[{"x":"1.5","y":"0","z":"-2"}].
				writer.WritePropertyName ("position");
				writer.WriteArrayStart ();// [
				writer.WriteObjectStart ();   // {
				writer.WritePropertyName ("x");
				// Coordinates are written as strings in the float's default text form, not as JSON
				// numbers.
				writer.Write ("" + instance.transform.position.x);
				writer.WritePropertyName ("y");
				writer.Write ("" + instance.transform.position.y);
				writer.WritePropertyName ("z");
				writer.Write ("" + instance.transform.position.z);
				writer.WriteObjectEnd ();  // }
				writer.WriteArrayEnd ();  // ]

				writer.WritePropertyName ("rotation");
				writer.WriteArrayStart ();// [
				writer.WriteObjectStart ();   // {
				writer.WritePropertyName ("x");
				// eulerAngles gives degrees from 0 to 360, so a rotation of -90 about y is written
				// as 270.
				writer.Write ("" + instance.transform.rotation.eulerAngles.x);
				writer.WritePropertyName ("y");
				writer.Write ("" + instance.transform.rotation.eulerAngles.y);
				writer.WritePropertyName ("z");
				writer.Write ("" + instance.transform.rotation.eulerAngles.z);
				writer.WriteObjectEnd ();  // }
				writer.WriteArrayEnd ();  // ]

				writer.WriteObjectEnd ();     // }   clone_objs element
			}

			writer.WriteArrayEnd ();  // ]
			writer.WriteObjectEnd ();     // }

		}
		writer.WriteArrayEnd ();  // ]
		writer.WriteObjectEnd ();     // }

		Debug.Log (stringBuilder.ToString ());
		return stringBuilder.ToString ();
	}
}
