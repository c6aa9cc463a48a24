using UnityEngine;

public class RenderTextureRecursion : MonoBehaviour {

	public Camera camera;
	public Material[] materials;
	public RenderTexture main;
	public RenderTexture back;
	public Vector2 size;
	public bool absoluteSize;
	public float minFrameTime;
	public float maxFrameTime;
	
	private float frameTimeLeft;
	private RenderTexture record;
	private RenderTexture draw;
	public bool swapped;
	
	void Start() {
		if(camera == null) { camera = GetComponent<Camera>(); }
	}
	
	// Stuff was originally in update, but camera renders in update function, so it was getting recursion in the mirror and it looked messed up
	void LateUpdate() {
		frameTimeLeft -= Time.deltaTime;
		if(frameTimeLeft < 0f) {
			Resize();
			Swap();
			RefreshTimeLeft();
		}
	}

	void RefreshTimeLeft() {
		frameTimeLeft = UnityEngine.Random.Range(minFrameTime,maxFrameTime);
	}

	void Resize() {
		int horiz;
		int vert;
		if(absoluteSize) {
			horiz = (int)size.x;
			vert = (int)size.y;
		} else {
			// Relative mode divides the screen size; for example, 1920x1080 with size (2,2) gives
			// 960x540. A size of zero is not guarded.
			horiz = (int)(Screen.width/size.x);
			vert = (int)(Screen.height/size.y);
		}
		// Changing the size of a created RenderTexture requires a release first, so a texture is
		// released and resized only when its size differs.
		if(main.width != horiz || main.height != vert) { main.Release(); }
		if(back.width != horiz || back.height != vert) { back.Release(); }
		if(main.width != horiz) { main.width = horiz; }
		if(back.width != horiz) { back.width = horiz; }
		if(main.height != vert) { main.height = vert; }
		if(back.height != vert) { back.height = vert; }
	}

	void Swap() {
		swapped = !swapped;
		if(swapped) {
			record = back;
			draw = main;
		} else {
			record = main;
			draw = back;
		}

		// The camera records into one texture while the materials display the other, so it never
		// reads the texture it is writing.
		camera.targetTexture = record;

		for(int i = 0; i < materials.Length; i++) {
			materials[i].SetTexture("_Hole", draw);
		}
		
	}

}
