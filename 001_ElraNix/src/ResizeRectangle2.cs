/*
 * Resizes a rectangular object on the floor by dragging one of two corner handles, btn2 and btn4,
 * while the opposite handle stays put. EasyTouch drag events are subscribed while the component is
 * enabled. A drag start picks the handle and pauses ModelControl5's input, each drag frame
 * recomputes the rectangle's scale and centre from the two handles, and drag end resumes
 * ModelControl5. setMeasureSize builds the rectangle from a size in code and snaps both handles
 * back onto its corners. Both paths report the size to FurnitureSize.
 */
using UnityEngine;

public class ResizeRectangle2 : MonoBehaviour {

	public enum DragButton : int{
		ButtonOne,
		ButtonTwo,
		ButtonThree,
		ButtonFour,
		Null
	};

	public DragButton currentDragButton=DragButton.Null;
	public GameObject btn2;
	public GameObject btn4;

	public GameObject size_obj;

	private float width=0;
	private float length=0;

	public float init_width=0;
	public float init_length=0;

	Plane floor_plane=new Plane();


	private GameObject currentBtn;
	private GameObject opBtn;
	private Vector3 shift_btn2=new Vector3(0,0,0);
	private Vector3 shift_btn4=new Vector3(0,0,0);
	private Vector3 shift_pos;
	private Vector3 or_pos;

	private Vector2 startPosition;
	private Vector3 current_shift;
	private Vector3 opp_shift;

	public Transform parent_transform;
	public Vector3 fix_op_btn_pos;

	private float scaleratio=1;
	// Use this for initialization
	void Start () {
		// The drag plane is the world floor at y = 0, facing up.
		floor_plane.SetNormalAndPosition (new Vector3 (0, 1, 0), new Vector3 (0, 0, 0));
		refreshScaleRatio ();
	}

	/// <summary>
	/// Ratio of local to world scale, so that local scale times ratio gives that value in world
	/// space; e.g. a parent chain scaled by 0.01 gives 100.
	/// </summary>
	void refreshScaleRatio(){
		scaleratio = size_obj.transform.localScale.x / size_obj.transform.lossyScale.x;
		shift_btn2 = shift_btn2 / scaleratio;
		shift_btn4 = shift_btn4 / scaleratio;



	}


	/// <summary>
	/// Resubscribes on each enable and reapplies the stored initial size if one was set.
	/// </summary>
	void OnEnable(){
		Debug.Log ("ResizeRectangle: OnEnable!");
		startListenOperation ();

		if (init_width > 0) {
			resetSize ();
		} else {
			Debug.Log ("initwidht is " + init_width);
		}
	}
	/// <summary>
	/// Unsubscribing here pairs with OnEnable, so enabling again does not add the handlers twice.
	/// </summary>
	void OnDisable(){
		Debug.Log ("ResizeRectangle: OnDisable!");
		stopListenOperation ();
	}
	void startListenOperation(){
		EasyTouch.On_DragStart += new EasyTouch.DragStartHandler(EasyTouch_On_DragStart);
		EasyTouch.On_Drag+=new EasyTouch.DragHandler(EasyTouch_On_Drag);
		EasyTouch.On_DragEnd+=new EasyTouch.DragEndHandler(EasyTouch_On_DragEnd);
	}

	void stopListenOperation(){
		EasyTouch.On_DragStart -= new EasyTouch.DragStartHandler(EasyTouch_On_DragStart);
		EasyTouch.On_Drag-=new EasyTouch.DragHandler(EasyTouch_On_Drag);
		EasyTouch.On_DragEnd-=new EasyTouch.DragEndHandler(EasyTouch_On_DragEnd);
	}

	// Update is called once per frame
	void Update () {
	}


	public void EasyTouch_On_DragStart( Gesture gesture){

		Debug.Log ("DragObject is "+gesture.pickedObject.name);
		Debug.Log ("Resize invoke EasyTouch_On_DragStart!!");

		// A drag on anything but the two handles leaves currentDragButton unchanged, and the later
		// drag handlers then do nothing.
		if(gesture.pickedObject==btn2){
			currentDragButton=DragButton.ButtonTwo;

			opBtn=btn4;
			currentBtn=btn2;

			current_shift=shift_btn2;
			opp_shift=shift_btn4;
		}else if(gesture.pickedObject==btn4){
			currentDragButton=DragButton.ButtonFour;

			currentBtn = btn4;
            opBtn = btn2;

            currentBtn = gesture.pickedObject;

			current_shift=shift_btn4;
			opp_shift=shift_btn2;
		}

        

		if (currentDragButton == DragButton.Null) {
			return;
		}

		// Pauses ModelControl5's input so a handle drag is not also taken as a drag on the model;
		// EasyTouch_On_DragEnd resumes it.
		if (ModelControl5.instance != null) {
			ModelControl5.instance.stopListenOperation ();
		}

		or_pos = gesture.pickedObject.transform.position;

		Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		float dist;
		// The offset between the handle and the floor hit point keeps the handle from jumping
		// under the finger; without a hit, the previous offset is kept.
		if (floor_plane.Raycast (ray, out dist)) {
			shift_pos = currentBtn.transform.position - ray.GetPoint (dist);
		}
		// The opposite handle's world position is recorded so each drag frame can pin it there.
		fix_op_btn_pos = opBtn.transform.position;


	}



	public void EasyTouch_On_Drag( Gesture gesture){

        if (currentDragButton == DragButton.Null)
        {
            return;
        }

        opBtn.transform.position = fix_op_btn_pos;

        Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		float dist;
		if (floor_plane.Raycast (ray, out dist)) {

            currentBtn.transform.position = ray.GetPoint (dist) + shift_pos;

		}

		// Width and length are the absolute local x and z gaps between the handles; e.g. gaps of
		// 20 and 30 give a scale of (2, 1, 3).
		width = currentBtn.transform.localPosition.x - opBtn.transform.localPosition.x;
		if(width<0){
			width = -width;
		}
		length = currentBtn.transform.localPosition.z - opBtn.transform.localPosition.z;
		if(length<0){
			length = -length;
		}

		size_obj.transform.localScale = new Vector3 (width*0.1f, 1, length*0.1f);

		// The new centre is the world x/z midpoint of the handles at y = 0; when a parent is set,
		// size_obj's grandparent is moved instead.
		if (parent_transform == null) {
			size_obj.transform.position=new Vector3(((currentBtn.transform.position.x+opBtn.transform.position.x)*0.5f),0,((currentBtn.transform.position.z+opBtn.transform.position.z)*0.5f));
		} else {

			Debug.Log ("set parent_transform!!!,parent_transform.gameobject : "+parent_transform.gameObject.name);
			Debug.Log ("current: " + currentBtn.transform.position + " , op: " + opBtn.transform.position);
			size_obj.transform.parent.parent.position=new Vector3(((currentBtn.transform.position.x+opBtn.transform.position.x)*0.5f),0,((currentBtn.transform.position.z+opBtn.transform.position.z)*0.5f));
			Debug.Log ("parent_transform.position"+parent_transform.position);
		}
		       



		// Handles are placed at centre ± half the scale times 10, undoing the 0.1 factor; scale
		// (2, 1, 3) puts btn2 at (10, 5, 15) and btn4 at (-10, -5, -15).
		resetBtnPosition (currentBtn);
		resetBtnPosition (opBtn);


        if (FurnitureSize.instance != null)
        {
            // Reports length (world z) first, then width (world x).
            FurnitureSize.instance.setSize((int)(size_obj.transform.lossyScale.z)*10, (int)(size_obj.transform.lossyScale.x)*10);
        }
        
	 

	}



	public void EasyTouch_On_DragEnd( Gesture gesture){

		currentDragButton = DragButton.Null;

		if (ModelControl5.instance != null) {
			ModelControl5.instance.startListenOperation ();
			Debug.Log ("ModelControl5 start ListenOperation!!!");
		}

	}



	/// <summary>
	/// Stores the size so resetSize and OnEnable can reapply it.
	/// </summary>
	public void setInitSize(float _width,float _length){

		Debug.Log ("Set InitSize : !!!");
        
		init_width = _width;
		init_length = _length;
		setMeasureSize (_width,_length);
		Debug.Log ("Resize Measure Plane :init_width " + init_width + " , init_length: " + init_length);
	}


	public void resetSize(){

		Debug.Log ("Resize Measure Plane :init_width " + init_width + " , init_length: " + init_length);

		setMeasureSize (init_width, init_length);

	}

	/// <summary>
	/// Multiplying by scaleratio makes world scale equal size times 100 whatever the parents'
	/// scale; e.g. width 0.5 gives world x scale 50.
	/// </summary>
	public void setMeasureSize(float _width,float _length){
        
		refreshScaleRatio ();
        

        size_obj.transform.localScale = new Vector3(_width*100*scaleratio, 1, _length*100*scaleratio);


       // Handles keep a world scale of 16 on x and z whatever the parents' scale.
       btn2.transform.localScale = new Vector3 ((16)*scaleratio, 1, (16)*scaleratio);
		btn4.transform.localScale = new Vector3 ((16)*scaleratio, 1, (16)*scaleratio);

        Debug.Log("ScaleRatio is " + scaleratio);

        size_obj.transform.localPosition = new Vector3 (0, 0, 0);

		btn2.transform.localPosition = size_obj.transform.localPosition+0.5f*size_obj.transform.localScale* (10);
		btn4.transform.localPosition = size_obj.transform.localPosition-0.5f*size_obj.transform.localScale * (10);

		resetBtnPosition ();



        if (FurnitureSize.instance != null)
        {
            // E.g. a length of 0.5 is reported as 500.
            FurnitureSize.instance.setSize((int)(_length*1000), (int)(_width*1000));
        }


	}

	public void resetBtnPosition(){
		btn2.transform.localPosition = size_obj.transform.localPosition+0.5f*size_obj.transform.localScale * (10);
		btn4.transform.localPosition = size_obj.transform.localPosition-0.5f*size_obj.transform.localScale * (10);

	}

	public void resetBtnPosition(GameObject _obj){
		
		if (_obj == btn2) {
			btn2.transform.localPosition = size_obj.transform.localPosition + 0.5f * size_obj.transform.localScale * (10);
		} else if (_obj == btn4) {
			btn4.transform.localPosition = size_obj.transform.localPosition - 0.5f * size_obj.transform.localScale * (10);
		}

	}

	/// <summary>
	/// Reparenting also makes drags move size_obj's grandparent rather than size_obj itself.
	/// </summary>
	public void setParentObject(GameObject _obj){

		parent_transform = _obj.transform;

		gameObject.transform.parent = parent_transform;

	}

	public void setParentTransform(Transform _tf){

		parent_transform = _tf;

		gameObject.transform.parent = parent_transform;

	}


}
