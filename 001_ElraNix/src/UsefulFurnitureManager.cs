/*
 * Holds parent, measuring-plane and virtual attachment objects. On Start it registers itself with
 * ModelManager5.instance when that exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UsefulFurnitureManager : MonoBehaviour {
	public GameObject m_pParent;
	public GameObject m_pMeasurePlane;

	public GameObject m_pVirtualGrandParent;//用于虚拟的吸附
	public GameObject m_pVirtualParentObject;//用于虚拟的吸附
	public GameObject m_pVirtualSizeObject;//用于虚拟的吸附
	public GameObject m_pVirutalModelObject;//用于虚拟的吸附

	public void Start()
	{
		if(ModelManager5.instance != null)
		{
			ModelManager5.instance.m_pUsefulFunitureManager = this;
		}
	}
}
