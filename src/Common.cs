/*
 * Static helpers for vector geometry, curves, touch-or-mouse input polling, screen-to-world
 * raycasts, fixed-size effect slot arrays and animation clip settings. No state is kept between
 * calls, and the input helpers read Unity's per-frame Input. Some helpers build on others: the
 * GetRaycastPoint methods call ScreenToRaycast, GetCalcUpper uses GetWorldUpper and then
 * PointSegmentPosition, and Bezier takes its weights from combi. Where both are present, touch is
 * checked before the mouse.
 */
using UnityEngine;

public static class Common {
	//振動させる
	public static void Vibrate(){
	}

	/// <summary>
	/// Unloads unreferenced assets first, then forces a managed garbage collection.
	/// </summary>
	public static void GarbageCollection(){
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	//指定された座標に最も近いオブジェクトを返す
	public static GameObject RaycastNearObject(Camera cam, Vector3 pos, float distance, string tagStr,int layerMask){
		//オブジェクトが見つかった数
		int hit_num = 0;
		//戻すオブジェクト
		GameObject pick_obj = null;
		// Returns the matching hit with the smallest world z, or null if nothing matches; an empty
		// tagStr matches any tag. The first loop stops at the first match with hit_num one past
		// its index, so the second loop only compares later hits.
		RaycastHit[] hit;
		//スクリーン座標からRayを作る
		Ray ray = cam.ScreenPointToRay (pos);
		//Rayが当たったオブジェクト全てを格納する
		hit = Physics.RaycastAll(ray,distance,layerMask);
		//オブジェクトが見つかる限りループ
		if(hit.Length>0){
			
			for(int count=0;count<hit.Length;count++){
				//オブジェクトが見つかった
				hit_num++;
				//タグが指定したものもしくは指定が無い場合
				if(hit[count].transform.tag==tagStr || tagStr==string.Empty){
					pick_obj = hit[count].transform.gameObject;
					break;
				}
			}
		}
		//見つからない場合nullを返して終了
		if(pick_obj==null){
			return pick_obj;
		}
		//オブジェクトを確定する
		for(int count=hit_num;count<hit.Length;count++){
			//タグが指定したもあるいは指定が無い場合
			if(hit[count].transform.tag==tagStr || tagStr==string.Empty){
				if(pick_obj.transform.position.z>hit[count].transform.position.z){
					pick_obj = hit[count].transform.gameObject;
					
				}
			}
		}
		return pick_obj;
	}
	//特定のポイントから線に垂直に伸ばした先の座標
	public static Vector3 PointSegmentPosition(Vector3 pos,Vector3 seg1,Vector3 seg2){
		// Projects pos onto the unclamped line through seg1 and seg2, with t = dot(pos-seg1,
		// d)/|d|² and d = seg2-seg1. Example: pos (1,1,0) with seg (0,0,0)-(2,0,0) gives t 0.5 and
		// (1,0,0). Equal seg points make the divisor zero.
		float t;
		Vector3 perp;
		Vector3 tmp1;
		Vector3 tmp2;
		
		tmp1 = seg2 - seg1;
		tmp2 = pos - seg1;
		
		/* 始点(seg1)から、垂直に伸ばした先までの距離を求める */
		t =
			(tmp1.x*tmp2.x+tmp1.y*tmp2.y+tmp1.z*tmp2.z) /
				(tmp1.x*tmp1.x+tmp1.y*tmp1.y+tmp1.z*tmp1.z);
		
		perp = tmp1 * t;
		perp += seg1;
		return perp;
	}

	//内積　法線がでる
	public static int PointPolySide(Vector3 pos1,Vector3 pos2,Vector3 normal){
		// Returns 1 when pos1 lies on the normal's side of pos2 or on the plane itself, and 0 when
		// it lies behind.
		float side = 0.0f;
		Vector3 pos= Vector3.zero;
		pos = pos1 - pos2;
		side = Vector3.Dot (pos, normal);
		if (side > 0) {
			return 1;
		} else if (side < 0) {
			return 0;
		} else {
			return 1;
		}
	}
	//特定ポイントと線分の内積の値
	public static float PointLineSideFloat(Vector3 pos,Vector3 seg1,Vector3 seg2){
		Vector3 cross= Vector3.zero;
		Vector3 segPos= Vector3.zero;
		Vector3 targetPos= Vector3.zero;
		segPos = seg2 - seg1;
		targetPos = pos - seg1;
		// The cross product's length equals the segment length times the distance from pos to the
		// line, so the result is never negative and carries no side. Example: seg (0,0,0)-(2,0,0)
		// with pos (1,3,0) gives 6.
		cross = Vector3.Cross (segPos, targetPos);
		return cross.magnitude;
	}
	//特定ポイントと線分の内積
	public static int PointLineSide(Vector3 pos,Vector3 seg1,Vector3 seg2){
		Vector3 cross= Vector3.zero;
		Vector3 segPos= Vector3.zero;
		Vector3 targetPos= Vector3.zero;
		segPos = seg2 - seg1;
		targetPos = pos - seg1;
		cross = Vector3.Cross (segPos, targetPos);
		// The sign of z gives the side in the x-y plane; zero counts as the positive side.
		if (cross.z > 0) {
			return 1;
		} else if (cross.z < 0) {
			return 0;
		} else {
			return 1;
		}
	}

	//交差するか否か
	public static bool CalcIntersectionPoint(Vector3 posA, Vector3 posB, Vector3 posC, Vector3 posD,ref Vector3 cross)
	{
		// a is the x-y cross product of the directions AB and CD; zero means parallel or
		// zero-length input, and cross is then left unchanged.
		float a = (posB.x - posA.x) * (posD.y - posC.y)- (posB.y - posA.y) * (posD.x - posC.x);
		if (a == 0.0f)
		{
			return false;
		}
		Vector3 temp = posC - posA;
		// r is the parameter along AB and is not clamped, so the point may lie past either
		// segment; z is ignored and set to 0. Example: A(0,0), B(2,0), C(1,-1), D(1,1) gives a 4,
		// r 0.5 and (1,0,0).
		float r = ((posD.y - posC.y) * temp.x - (posD.x - posC.x) * temp.y) / a;
		cross = posA + (posB - posA) * r;
		cross.z = 0;
		return true;
	}



	//座標から基準点を求める(配置するオブジェクトの座標、基準点X,ベクトル配列)
	public static Vector3 GetWorldUpper(Vector3 pos,Vector3 center,Vector3 v1){
		Vector3 segPos1 = Vector3.zero;
		Vector3 segPos2 = Vector3.zero;
		Vector3 translatePos = Vector3.zero;
		Vector3 upper = Vector3.zero;
		segPos1 = center;
		segPos2 = segPos1;
		segPos2 += v1;
		// upper is the unit vector from pos's foot on the axis (through center along v1) out to
		// pos.
		translatePos = Common.PointSegmentPosition (pos, segPos1, segPos2);
		upper = pos - translatePos;
		upper = Vector3.Normalize (upper);
		return upper;
	}
	//基準点とベクトル配列から前方ベクトルを求める
	public static Vector3 GetWorldFoward(Vector3 upper,Vector3 center,Vector3 v1){
		Vector3 foward = Vector3.zero;
		foward = center;
		foward += v1;
		// (center+v1)-center is v1, so this is cross(v1, upper), not normalized.
		return Vector3.Cross(foward - center,upper);
	}
	//法線ベクトルと進行ベクトルを求める
	public static bool GetCalcUpper(Vector3 pos,Vector3 center,bool centerDisable,ref Vector3 ref_upper , ref Vector3 ref_forward){
		Vector3 segPos1 = Vector3.zero;
		Vector3 segPos2 = Vector3.zero;
		Vector3 translatePos = Vector3.zero;
		Vector3 upper = Vector3.up;
		Vector3 forward = Vector3.forward; 
		// The axis is fixed to world x. Example: pos (0,1,0) with center at the origin gives upper
		// (0,1,0) and forward (0,0,1).
		segPos1.x = 1.0f;
		if(centerDisable )
		{
			upper = Vector3.up;
			forward= Vector3.forward; 
		}else{

			upper = GetWorldUpper(pos,center,segPos1);
			segPos2 = center;
			segPos2 += segPos1;
			forward = Vector3.Cross (segPos2-center, upper);
			forward = Vector3.Normalize (forward);
		}

		ref_upper = upper;
		ref_forward = forward;
		
		return true;
	}
	//指定した配列をシャッフルする
	public static void ArrayShuffle(ref int[] array){
		int ptr = 0;
		if(array == null)return;
		if(array.Length <= 1)return;

		int num =array.Length; 
		int tmp;
		for(int i =0; i <num - 1;i++){
			// Unity's integer Random.Range excludes its max, so slot i swaps with a uniformly
			// chosen slot from i to the end, an in-place Fisher-Yates shuffle.
			ptr =Random.Range(0,num - i);
			tmp = array[i];
			array[i] = array[i + ptr];
			array[i + ptr] = tmp;
		}
	}
	//ダイスを転がしたケース
	public static int Dice(int[] data,int length){

		int sum = 0;
		if(length == -1){
			length = data.Length;
		}
		for(int i=0;i<length;i++){
			sum += data[i];
		}
		// Weighted pick. Example: weights {1,3} give sum 4 and spot 0..3 (4 only when the roll is exactly 1).
		int spot = (int)(Random.Range(0.0f,1.0f) *(float)sum);
		sum = 0;
		int num = -1;
		for(int i=0;i<length;i++){
			sum += data[i];
			// Takes the first positive-weight index whose running total passes spot, with the last
			// index as the fallback. For {1,3}, spot 0 gives 0 and spots 1 to 4 give 1. -1 is
			// returned when length is 0.
			if(sum > spot&&data[i] > 0 || i >=length -1){
				num = i;
				break;
			}
		}
		return num;
	}
	//UVアニメーション
	public static Vector2 UVAnimation(Vector2 v1,float mag){
		v1.y += mag * Time.deltaTime;
		// C# % keeps the dividend's sign, so values at or below 0 become (-1,0], then (0,1]: -0.25
		// becomes 0.75, and 0 becomes 1, then 0 below.
		if(0.0f >= v1.y){
			v1.y = v1.y % 1.0f; 
			v1.y = 1.0f + v1.y;
		}
		if(1.0f <= v1.y){
			v1.y = v1.y % 1.0f; 
		}
		return v1;
	}
	
	//ベジェ曲線 アルゴリズムはどうなっているかわからん
	public static Vector3 Bezier(Vector3[] pt,float t){
		// 計算結果
		Vector3 bzp = Vector3.zero;

		// 制御点の個数
		int n = pt.Length - 1;
		
		// 各制御点の座標を調べる
		for (int i = 0; i < pt.Length; i++)
		{
			// 現在計算している制御点の座標を合計する
			bzp += pt[i] * combi(n, i) * Mathf.Pow(t, i) * Mathf.Pow(1 - t, n - i);
		}
		//戻す
		return bzp;
	}
	
	// 2項係数(コンビネーション)を求める
	static float combi(int m, int n)
	{
		// Computes C(m,n) in integers; each a*t equals i times C(m,i), so the division is exact.
		// Example combi(4,2): 4, then 4*3/2 = 6. Bezier weights point i by this times
		// t^i(1-t)^(n-i).
		int i;
		
		var a = 1;
		var t = m;
		
		for (i = 1; i <= n; i++)
		{
			a = a * t / i;
			t--;
		}
		
		return a;
	}
	/// <summary>
	/// Cubic Hermite curve: time 0 gives sPos, time 1 gives dPos, with end tangents sVel and dVel;
	/// other times extrapolate.
	/// </summary>
	public static Vector3 Ferguson(Vector3 sPos,Vector3 dPos,Vector3 sVel,Vector3 dVel,float time){
		Vector3 ret = Vector3.zero;
		//time 3乗
		float t1 = Mathf.Pow(time,3.0f);
		//time 2乗
		float t2 = Mathf.Pow(time,2.0f);
		//time 1乗
		float t3 = time;
		//1.0f
		float t4 = 1.0f;

		// At time 0.5 the four weights are 0.5, 0.5, 0.125 and -0.125.
		float s_pos = t1 *  2.0f + t2 * -3.0f + t3 *  0.0f + t4 * 1.0f;
		float d_pos = t1 * -2.0f + t2 *  3.0f + t3 *  0.0f + t4 * 0.0f;
		float s_vel = t1 *  1.0f + t2 * -2.0f + t3 *  1.0f + t4 * 0.0f;
		float d_vel = t1 *  1.0f + t2 * -1.0f + t3 *  0.0f + t4 * 0.0f;
		
		ret.x = s_pos * sPos.x + d_pos * dPos.x + s_vel * sVel.x + d_vel * dVel.x;
		ret.y = s_pos * sPos.y + d_pos * dPos.y + s_vel * sVel.y + d_vel * dVel.y;
		ret.z = s_pos * sPos.z + d_pos * dPos.z + s_vel * sVel.z + d_vel * dVel.z;
		return ret;
	}
	//ワールド座標を表示倍率から現在のスクリーンに変換する処理
	//ワールド→スクリーンへの変換を行う場所の表示倍率
	public static Vector3 GetScreenPosition(Vector3 pos,float height){
		Vector3 screen_pos = pos;
		// Moves the origin to the screen centre and scales x and y by height/Screen.height.
		// Example: on 1280x720 with height 720, (640,360) becomes (0,0).
		float multiple = height / Screen.height;
		screen_pos.x = screen_pos.x - Screen.width / 2.0f;
		screen_pos.y = screen_pos.y - Screen.height/ 2.0f;
		screen_pos.x = screen_pos.x * multiple;
		screen_pos.y = screen_pos.y * multiple;
		return screen_pos;
	}
	public static bool GetLinecastPoint(LayerMask layerMask,out RaycastHit raycast,Vector3 start,Vector3 end){
		if(!Physics.Linecast(start,end,out raycast,(int)layerMask)){return false;}
		return true;
	}
	//Raycastを飛ばしてObjectのポジション取得
	public static bool GetRaycastPoint(Camera cam,LayerMask layerMask,ref Vector3 pos,ref TouchPhase phase,Vector2 compe)
	{
		Vector3 touchPos = Vector3.zero;
		// With no touch and no left-button activity, returns false and leaves pos and phase
		// untouched; mouse down, up and held map to Began, Ended and Moved.
		if(Input.touchCount > 0){
			touchPos=(Vector3)Input.GetTouch(0).position;
			phase = Input.GetTouch(0).phase;
		}
		else if(Input.GetMouseButtonDown(0)){
			touchPos = Input.mousePosition;
			phase = TouchPhase.Began;
		}
		else if(Input.GetMouseButtonUp(0)){
			touchPos = Input.mousePosition;
			phase = TouchPhase.Ended;
		}else if(Input.GetMouseButton(0)){
			touchPos = Input.mousePosition;
			phase = TouchPhase.Moved;
		}else{
			return false;
		}
		touchPos.x = touchPos.x + compe.x;
		touchPos.y = touchPos.y + compe.y;
		// compe is a screen-pixel offset. On a miss, phase is already set but pos stays unchanged.
		if(!ScreenToRaycast(cam,ref touchPos,layerMask)){return false;}
		pos = touchPos;
		return true;
	}
	//Raycastを飛ばしてObjectのポジション取得
	public static bool GetRaycastPoint2(Camera cam,LayerMask layerMask,ref Vector3 pos,ref TouchPhase phase,Vector3 compe)
	{
		// pos is offset in place and phase is unused, so after a miss pos holds the offset screen
		// position.
		pos.x = pos.x + compe.x;
		pos.y = pos.y + compe.y;
		if(!ScreenToRaycast(cam,ref pos,layerMask)){return false;}
		return true;
	}
	//スクリーンからRaycastを伸ばして当たり判定
	public static bool ScreenToRaycast(Camera cam,ref Vector3 touchpos,LayerMask layerMask){
		//当たり判定用
		RaycastHit hit;
		//スクリーン座標をワールドに変換
		Ray ray = cam.ScreenPointToRay(touchpos);
		//4000以内なら当たり判定
		if(!Physics.Raycast(ray,out hit,4000,(int)layerMask))return false;
		//ポイントを取得
		touchpos = hit.point;
		// touchpos becomes the world hit point only here; after a miss it keeps the screen
		// position.
		return true;
	}
	//Escapeを押したか否か(デバイスの戻るボタン)
	public static bool IsEscapeDown()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
			return true;
		}
		return false;
	}
	//Escapeを押したか否か(デバイスの戻るボタン)
	public static bool IsEscapeUp()
	{
		if(Input.GetKeyUp(KeyCode.Escape)){
			return true;
		}
		return false;
	}
	//押したか否か
	public static bool IsButtonPress(){
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				return true;
			}
		}
		if(Input.GetMouseButtonDown(0)){
			return true;
		}
		return false;
	}
	//押しているか否か
	public static bool IsButtonDown(){
		// Any touch counts, even one in its Ended phase.
		if(Input.touchCount > 0){
			return true;
		}
		if(Input.GetMouseButton(0)){
			return true;
		}
		return false;
	}
	
	//押したか否か
	public static bool IsButtonLimitPress(float height){
		if(Input.touchCount > 0){
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Began){
				// height is a fraction of the screen height from the bottom; 0.8 on a 1000-pixel
				// screen accepts y below 800.
				if(Screen.height * height > touch.position.y){
					return true;
				}
			}
		}
		if(Input.GetMouseButtonDown(0)){
			if(Screen.height * height > Input.mousePosition.y){
				return true;
			}
		}
		return false;
	}

	//押したか否か(ポジション)
	public static bool IsButtonPress(ref Vector3 pos){
		if(Input.touchCount > 0){
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Began){
				pos = touch.position;
				return true;
			}
		}
		if(Input.GetMouseButtonDown(0)){
			pos = Input.mousePosition;
			return true;
		}
		return false;
	}
	//押しているか否か
	public static bool IsButtonDown(ref Vector3 pos){
		if(Input.touchCount > 0){
			Touch touch = Input.GetTouch(0);
			// Began and Ended touches fall through to the mouse check.
			if(touch.phase == TouchPhase.Moved
			   || touch.phase == TouchPhase.Stationary
			   ){
				pos = touch.position;
				return true;
			}
		}
		if(Input.GetMouseButton(0)){
			pos = Input.mousePosition;
			return true;
		}
		return false;
	}
	//ポジションの取得
	public static bool GetTouchPosition(ref Vector3 pos)
	{
		if(Input.touchCount > 0){
			pos = Input.GetTouch(0).position;
			return true;
		}
		else if (Input.GetMouseButtonDown(0)) {
			pos = Input.mousePosition;
			return true;
		}
		else if (Input.GetMouseButtonUp(0)) {
			pos = Input.mousePosition;
			return true;
		}else if (Input.GetMouseButton(0)) {
			pos = Input.mousePosition;
			return true;
		}
		return false;
	}
	//離したか否か
	public static bool IsButtonUp(){
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				return true;
			}
		}
		if(Input.GetMouseButtonUp(0)){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Slots are nulled but the array keeps its length, so CreateEffect can refill them.
	/// </summary>
	public static void ReleaseEffect(ref GameObject[] obj){
		for (int i = 0; i < obj.Length; ++i) {
			if(obj[i] != null){
				GameObject.Destroy(obj[i]);
				obj[i] = null;
			}
		}
	}
	
	//触れるのを止める
	public static void SetPauseEffect(bool pause,ref GameObject[] obj)
	{
		// Null slots and objects without a ParticleEmitter are skipped.
		ParticleEmitter emit = null;
		for(int i=0; i<obj.Length ;++i){
			if(obj[i] != null){
				emit = obj[i].GetComponent<ParticleEmitter>();
				if(emit != null){
					if(pause){
						emit.enabled = false;
					}else{
						emit.enabled = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the first null slot and returns the object through cr; returns false with cr unchanged
	/// when inst is null or every slot is taken.
	/// </summary>
	public static bool CreateEffect(GameObject inst,ref GameObject cr,ref GameObject[] obj){
		bool ret = false;
		if(inst==null){return false;}
		for(int i=0; i < obj.Length; ++i){
			if(obj[i] == null){
				obj[i] = (GameObject)GameObject.Instantiate(inst);
				cr = obj[i];
				ret = true;
				break;
			}
		}
		return ret;
	}
	/// <summary>
	/// Destroys any held object first, so obj holds at most one instance.
	/// </summary>
	public static bool ReqParticle(GameObject particle,ref GameObject obj,Vector3 pos){
		if(particle == null)return false;
		if(obj != null){
			GameObject.Destroy(obj);
			obj = null;
		}
		obj = (GameObject)GameObject.Instantiate(particle);
		if(obj == null)return false;
		obj.transform.position = pos;
		return true;
	}
	//アニメーション登録
	public static bool SetAnimationSettings(ref Animation anim,string animName , WrapMode mode){
		//ない場合
		AnimationClip clip = null;
		//確認
		if(anim == null)return false;
		clip = anim.GetClip(animName);
		//ない場合
		if(clip == null)return false;
		clip.wrapMode = mode;
		return true;
	}
	//アニメーション実行(ループ禁止)
	public static bool PlayAnim(Animation anim,string animName,ref string refName,float time){
		return true;
	}
	//クロスフェードとか使う場合は独自にアニメーション終了状態チェックしてねってことで
	public static bool IsAnimFinish(Animation anim,string animName){
		//nullだったら
		if(anim.GetClip(animName)==null){return true;}
		//停止してたら
		if(!anim.isPlaying){return true;}
		//再生が0~1以上だったら終了 ただし長すぎてオーバーフローしない設定な
		if(anim[animName].normalizedTime >= 1.0f){
			return true;
		}
		// Reached only if the clip exists, the component is playing and normalizedTime is below 1;
		// isPlaying covers any clip.
		return false;
	}
	//ループだけ設定
	public static bool SetAnimationMode(ref Animation anim,string name,WrapMode mode){
		AnimationClip clip = null;
		clip = anim.GetClip(name);
		if(clip != null){
			clip.wrapMode = mode;
			return true;
		}
		return false;
	}
	
	// 子供にする
	public static GameObject AddChild( GameObject root,GameObject prefab ) {
		// Returns null without parenting when the instance is not a GameObject.
		GameObject go = UnityEngine.Object.Instantiate( prefab ) as GameObject;
		if ( go != null )
			go.transform.parent = root.transform;
		return go;
	}

	/// <summary>
	/// Vector3 is a struct, so these helpers return a changed copy that the caller must assign
	/// back.
	/// </summary>
	public static Vector3 SetTransFormX(Vector3 pos,float val){
		pos.x = val;
		return pos;
	}
	public static Vector3 SetTransFormY(Vector3 pos,float val){
		pos.y = val;
		return pos;
	}
	public static Vector3 SetTransFormZ(Vector3 pos,float val){
		pos.z = val;
		return pos;
	}
	public static Vector3 AddPositionFormX(Vector3 pos,float val){
		pos.x += val;
		return pos;
	}
	public static Vector3 AddPositionFormY(Vector3 pos,float val){
		pos.y += val;
		return pos;
	}
	public static Vector3 AddPositionFormZ(Vector3 pos,float val){
		pos.z += val;
		return pos;
	}
	//yポジション設定
	public static void SetPositionY(Transform trans,float val){
		Vector3 pos = trans.localPosition;
		pos.y = val;
		trans.localPosition = pos;
	}
	//色取得
	public static Color GetColor(int red,int green,int blue){
		// Example: (255,128,0) gives (1, about 0.502, 0) with alpha 1; inputs are not clamped.
		Color value = Color.white;
		value.r = red / 255.0f;
		value.g = green / 255.0f;
		value.b = blue / 255.0f;
		value.a = 1.0f;
		return value;
	}

}
