/*
 * Runs one puzzle round, holding the active board's pieces as subjects and telling its own
 * observers about state changes. SetPuzzleData applies the texture and loads the end video;
 * SetDifficulty then swaps in a board's pieces and calls Restart and ShufflePieces. Each SnapDone
 * counts a placed piece. On the last one it plays congratulations, moves to ENDANIMPLAYING and
 * starts hiding the pieces. Update fades the pieces, then starts the end animation, whose callback
 * moves to PUZZLEDONE. Between snaps, Update plays idle prompts on a real-time timer.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

/// <summary>
/// The puzzle controller listens to the events of all the pieces. It also controls the state
/// of the puzzle.
/// </summary>
public class PuzzleController : SubjectObserver {

	public enum eState {
		PLACINGPIECE,

		ENDANIMPLAYING,

		PUZZLEDONE	
	}

	public enum eOrientation {
		DEFAULT,
		FLIP_HORIZONTAL,
		FLIP_VERTICAL,
		FLIP_BOTH,
		RANDOM
	}

	private const float HIDING_PIECE_TIME = 1.2f;
	/// <summary>
	/// Seconds of real time without piece activity before an idle prompt plays.
	/// </summary>
	private const float m_InactivityDelay = 10.0f;

	// This is the object that the pieces will be snap to.
	public Collider m_Target;

	public GameObject	m_EasyPuzzle;
	public GameObject	m_MediumPuzzle;
	public GameObject	m_HardPuzzle;
	public GameObject	m_Video;
	public GameObject   m_VideoFade;

	// Sparkles
	public ParticleSystem m_Sparkles;

	// Inacactivity audio
	public AudioClip[ ] m_InactivityAudio_1;
	/// <summary>
	/// The inactivity and congratulation arrays are indexed by language: 0 for English or fallback,
	/// 1 Spanish, 2 French, 3 Portuguese. m_EncouragementAudio holds seven clips per language in
	/// consecutive blocks.
	/// </summary>
	public AudioClip[ ] m_InactivityAudio_2;
	public AudioClip[ ] m_EncouragementAudio;

	// Congratulate audio
	// puzzle completed
	public AudioClip[ ] m_CongratulateAudio;
	public AudioClip m_CongratulateSFXAudio;

	// number of piece placed
	private int m_NbPiecePlaced = 0;

	// The puzzle data.
	private PuzzleData m_PuzzleData;

	// eState
	private eState m_ControllerState;

	// Hiding pieces
	private float m_HidingStartTime;
	private Color m_HidingEndColor;
	/// <summary>
	/// Set by HidePieces; while true, Update fades the pieces instead of running idle prompts.
	/// </summary>
	private bool m_HidingPieces;

	// Inacactivity
	private float m_InactivityStartTime;
	private bool m_PlayInactivity;
	/// <summary>
	/// True while a prompt is assumed to be playing, so the timer restarts when the clip ends
	/// rather than when it began.
	/// </summary>
	private bool m_InactivityPlaying;

	// encouragement
	private int m_LastEncouragementPlayedID = -1;


	public eState State {
		get { return m_ControllerState; }
	}

	protected override void Start () {
		LocalizationManager.Instance.InitWithSavedLanguage();
		base.Start();

		m_HidingEndColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		if(m_Target == null){
			Debug.LogError("The target must be set on the puzzle controller!!!");
		}


		// The idle timer uses real time, unlike the hiding fade, which uses Time.time.
		m_InactivityStartTime = Time.realtimeSinceStartup;
	}

	protected override void OnDestroy() {

		StopAllCoroutines();
		base.OnDestroy();
	}

	protected virtual void OnApplicationPause(bool paused){
		// reload the video when we come back from a pause - that may have reset the render texture.
		if(!paused && !VideoManager.Instance.IsVideoPlaying){
			m_PuzzleData.LoadVideo();
		}
	}

	protected virtual void Update () {
		if(m_HidingPieces){
			if(Time.time - m_HidingStartTime < HIDING_PIECE_TIME){
				foreach(PuzzlePiece piece in m_SubjectsList){
					// Linear fade from opaque white; for example, 0.6 seconds in, the factor is
					// 0.5 and alpha is half.
					piece.m_PieceRender.renderer.material.color = Color.Lerp(Color.white, m_HidingEndColor, (Time.time - m_HidingStartTime)/HIDING_PIECE_TIME);
				}
			}else{
				foreach(PuzzlePiece piece in m_SubjectsList){
					// After 1.2 seconds the pieces are deactivated and the end animation starts,
					// calling OnEndAnimOver when it finishes.
					piece.gameObject.SetActiveRecursivelyPre4(false);
				}
				m_HidingPieces = false;

				// Disable sparkles.
				m_Sparkles.enableEmission = false;

				m_PuzzleData.PlayEndAnim(OnEndAnimOver);
			}
		}else{
			// Inactivity everyone.
			if(m_PlayInactivity && Time.realtimeSinceStartup - m_InactivityStartTime > m_InactivityDelay){

				// Waits for other voice to stop. The first silent frame after a prompt only
				// restarts the timer; another prompt needs a further 10 seconds.
				if(!AudioManager.Instance.IsVOSFXPlaying()){
					if(m_InactivityPlaying){
						m_InactivityStartTime = Time.realtimeSinceStartup;
						m_InactivityPlaying = false;
					}else{
						// Integer Random.Range excludes the upper bound, so this picks 1 or 2 with
						// equal odds.
						int randomInactivity = Random.Range(1,3);
						if(randomInactivity == 1){

							PlayLocalizedSounds(m_InactivityAudio_1, m_InactivityAudio_1.Length);
						}else{
							
							PlayLocalizedSounds(m_InactivityAudio_2, m_InactivityAudio_2.Length);
						}
						m_InactivityPlaying = true;
					}
				}
			}
		}
	}

	//method for playing localized sounds
	private void PlayLocalizedSounds(AudioClip[] array, int size){
		//select the right sfx base on the user language
		switch(SaveManager.Instance.CurrentLanguageCode)
		{
		case SystemLanguage.English:
		case SystemLanguage.Unknown:
		default:
			VOManager.Instance.PlayVOSFX(array[0]);
			break;
		case SystemLanguage.Spanish:		
			VOManager.Instance.PlayVOSFX(array[1]);
			break;
		case SystemLanguage.French:
			VOManager.Instance.PlayVOSFX(array[2]);
			break;
		case SystemLanguage.Portuguese:
			VOManager.Instance.PlayVOSFX(array[3]);
			break;
		}
	}



	public void SetPuzzleData(PuzzleData puzzleData, string bundleName, AssetBundle bundle = null) {
		m_PuzzleData = puzzleData;

		if(m_PuzzleData != null) {
			Texture puzzleTexture = null;
			if(m_PuzzleData.m_PuzzleTexture != null) {
				// A texture set on the data is loaded from the named bundle by its name; otherwise
				// the path string is loaded from Resources.
				puzzleTexture = AssetDownloader.Instance.ImportObjectFromUncompressedAssetBundle( bundleName, m_PuzzleData.m_PuzzleTexture.name ) as Texture;
			} else {
				puzzleTexture = Resources.Load(m_PuzzleData.m_PuzzleTexturePath) as Texture;
			}

			// All three boards get the texture, so switching difficulty needs no reload.
			m_EasyPuzzle.ChangeShaderTextureAt("_MainTex", puzzleTexture);		
			m_MediumPuzzle.ChangeShaderTextureAt("_MainTex", puzzleTexture);
			m_HardPuzzle.ChangeShaderTextureAt("_MainTex", puzzleTexture);

			m_PuzzleData.LoadVideo();
		}
	}

	/// <summary>
	/// Resets the state of the puzzle and the pieces.
	/// </summary>
	public void Restart(bool shuffle) {
		// Without puzzle data the pieces are neither reset nor oriented; shuffle still runs.
		if(m_PuzzleData != null) {
			m_ControllerState = eState.PLACINGPIECE;

			ShowPieces();

			// Reset the number of pieces placed
			m_NbPiecePlaced = 0;

			// Reset all the pieces!
			foreach(PuzzlePiece piece in m_SubjectsList) {
				piece.Reset();
				piece.SetTarget(m_Target.gameObject);
				// Undoes the transparent tint left by an earlier completion fade.
				piece.m_PieceRender.renderer.material.color = Color.white;
			}
			m_Video.renderer.enabled = false;

			m_PuzzleData.FadeBG(true);

			SetPuzzleOrientation();
		}

		if(shuffle) {
			ShufflePieces();
		}
	}

	public void ShufflePieces() {
		// Shuffling starts or restarts the idle-prompt timer.
		m_PlayInactivity = true;
		m_InactivityStartTime = Time.realtimeSinceStartup;

		List<Vector3> posList = new List<Vector3>();
		foreach(PuzzlePiece piece in m_SubjectsList) {
			posList.Add(piece.transform.position);
		}
		
		// Swaps each slot only with an earlier one, since the upper bound is excluded, so no piece
		// keeps its own spot; with pieces A, B and C, A always gets B's or C's position.
		for(int i = posList.Count - 1; i >= 1; i--) {
			int j = Random.Range(0, i);
			Vector3 tmp = posList[j];
			posList[j] = posList[i];
			posList[i] = tmp;
		}

		int k = 0;
		foreach(PuzzlePiece piece in m_SubjectsList) {
			piece.SetPosition(posList[k]);
			++k;
		}

		posList = null;
	}

	/// <summary>
	/// The list switches to the new board's pieces, then Restart resets and orients them.
	/// </summary>
	public void SetDifficulty(PuzzleScene.PuzzleDifficulty diff) {
		GameObject puzzle = null;

		m_EasyPuzzle.gameObject.SetActiveRecursivelyPre4(false);
		m_MediumPuzzle.gameObject.SetActiveRecursivelyPre4(false);
		m_HardPuzzle.gameObject.SetActiveRecursivelyPre4(false);

		switch(diff) {
			case PuzzleScene.PuzzleDifficulty.EASY:
				puzzle = m_EasyPuzzle;
				break;
			case PuzzleScene.PuzzleDifficulty.MEDIUM:
				puzzle = m_MediumPuzzle;
				break;
			case PuzzleScene.PuzzleDifficulty.HARD:
				puzzle = m_HardPuzzle;
				break;
		}

		puzzle.gameObject.SetActiveRecursivelyPre4(true);

		// Unregister previous pieces.
		List<PuzzlePiece> pieces = new List<PuzzlePiece>();
		// Pieces are copied out first and removed in a second pass, so the list is not changed
		// while it is being enumerated.
		foreach(PuzzlePiece piece in m_SubjectsList) {
			piece.UnregisterObserver(this);
			pieces.Add(piece);
		}

		foreach(var piece in pieces) {
			m_SubjectsList.Remove(piece);
		}

		pieces.Clear();
		pieces = null;
		

		// Fetch the new pieces.
		foreach(PuzzlePiece piece in puzzle.GetComponentsInChildren<PuzzlePiece>()) {
			m_SubjectsList.Add(piece);
			piece.RegisterObserver(this);
			piece.SetTarget(m_Target.gameObject);
		}

		// Restart(false) resets and orients the new pieces; the separate shuffle then scatters
		// them and starts the idle timer.
		Restart(false);
		ShufflePieces();
	}

	/// <summary>
	/// The puzzle is complete, hide the pieces.
	/// </summary>
	public void HidePieces() {
		m_HidingPieces = true;
		m_HidingStartTime = Time.time;
		

		// Enable sparkles
		m_Sparkles.enableEmission = true;
		m_Sparkles.Play ();
	}

	public void ShowPieces() {
		foreach(PuzzlePiece piece in m_SubjectsList) {
			piece.gameObject.SetActiveRecursivelyPre4(true);
		}
	}

	/// <summary>
	/// Raises the end anim over event.
	/// </summary>
	public void OnEndAnimOver() {
		m_ControllerState = eState.PUZZLEDONE;
		NotifyObservers(m_ControllerState);
	}

	/// <summary>
	/// Sets the puzzle orientation.
	/// </summary>
	private void SetPuzzleOrientation() {
		eOrientation currentOrientation = m_PuzzleData.m_Orientation;

		if(currentOrientation == eOrientation.RANDOM) {
			// Random.Range returns [minInclusive ... maxExclusive]
			currentOrientation = (eOrientation)Random.Range((int)eOrientation.DEFAULT,
			                                                    (int)eOrientation.RANDOM);
		}
		
		// Reset all the pieces!
		foreach(PuzzlePiece piece in m_SubjectsList) {
			piece.Orientation = currentOrientation;
		}
	}

	//play encouragement randomly with no repetition
	void PlayRandomEncouragement(){
		int randomEncouragement = Random.Range(0,(m_EncouragementAudio.Length));
		if(randomEncouragement != m_LastEncouragementPlayedID){
			m_LastEncouragementPlayedID = randomEncouragement;
			VOManager.Instance.PlayVOSFX(m_EncouragementAudio[randomEncouragement]);
		}else{
			PlayRandomEncouragement();
		}
	}

	//same method that PlayRandomEncouragement method but choosing the right sounds based on user language
	void PlayLocalizedSoundsEncourage(){
		switch(SaveManager.Instance.CurrentLanguageCode)
		{
		case SystemLanguage.English:
		case SystemLanguage.Unknown:
		default:
			// Each language owns a block of seven clips. A draw equal to the last played index is
			// redrawn by recursion, so no clip repeats back to back. For example, if English last
			// played 3, drawing 3 recurses until 0-2 or 4-6 comes up.
			int randomInx1 = Random.Range(0,7);//0-6
			if(randomInx1 != m_LastEncouragementPlayedID){
				m_LastEncouragementPlayedID = randomInx1;
				VOManager.Instance.PlayVOSFX(m_EncouragementAudio[randomInx1]);
			}else{
				PlayLocalizedSoundsEncourage();
			}
			break;
		case SystemLanguage.Spanish:		
			int randomInx2 = Random.Range(7,14); //7-13
			if(randomInx2 != m_LastEncouragementPlayedID){
				m_LastEncouragementPlayedID = randomInx2;
				VOManager.Instance.PlayVOSFX(m_EncouragementAudio[randomInx2]);
			}else{
				PlayLocalizedSoundsEncourage();
			}
			break;
		case SystemLanguage.French:
			int randomInx3 = Random.Range(14,21); //14-20
			if(randomInx3 != m_LastEncouragementPlayedID){
				m_LastEncouragementPlayedID = randomInx3;
				VOManager.Instance.PlayVOSFX(m_EncouragementAudio[randomInx3]);
			}else{
				PlayLocalizedSoundsEncourage();
			}
			break;
		case SystemLanguage.Portuguese:
			int randomInx4 = Random.Range(21,28); //21-27
			if(randomInx4 != m_LastEncouragementPlayedID){
				m_LastEncouragementPlayedID = randomInx4;
				VOManager.Instance.PlayVOSFX(m_EncouragementAudio[randomInx4]);
			}else{
				PlayLocalizedSoundsEncourage();
			}
			break;
		}
	}

	public override void OnNotify(ISubject aSubject, object aArgs) {
		base.OnNotify(aSubject, aArgs);

		if(aSubject is PuzzlePiece){
			// A null argument marks plain piece activity and only restarts the idle timer.
			if(aArgs == null){
				m_InactivityStartTime = Time.realtimeSinceStartup;
			}else if(aArgs is PuzzlePiece.ePuzzleAnimationState && (PuzzlePiece.ePuzzleAnimationState) aArgs == PuzzlePiece.ePuzzleAnimationState.SnapDone){

				PuzzleScene scene = transform.parent.gameObject.GetComponent<PuzzleScene>();
				// Without a PuzzleScene on the parent, difficulty stays UNKNOWN and no
				// encouragement plays.
				PuzzleScene.PuzzleDifficulty difficulty = PuzzleScene.PuzzleDifficulty.UNKNOWN;
				if(scene != null) {
					difficulty = scene.GetPuzzleDifficulty();
				}

				m_NbPiecePlaced++;

				// Completion is reached when the snap count reaches the number of registered
				// pieces.
				if(m_NbPiecePlaced >= m_SubjectsList.Count){
					// Play you did it. :)
					PlayLocalizedSounds(m_CongratulateAudio, m_CongratulateAudio.Length);
					AudioManager.Instance.PlayUISFX(m_CongratulateSFXAudio, true);
					
					AudioManager.Instance.StopMusic(true);
					m_PlayInactivity = false;
					m_ControllerState = eState.ENDANIMPLAYING;
					NotifyObservers(m_ControllerState);

					// Activate video inside the puzzle.
					m_VideoFade.ChangeShaderMainColor(Color.clear);
					m_Video.renderer.enabled = true;

					HidePieces();

					int puzzleIndex = m_PuzzleData.m_PuzzleIndex;
					// -1 is the data's default index, and such puzzles are not saved as completed.
					if(puzzleIndex != -1) {
						SaveManager.Instance.SetPuzzleCompleted(puzzleIndex, true);
					}
					
					LandanoTelemetryWrapper.LogEvent("PuzzleCompleted", null);

				}else{

					// Encouragement plays every third, fourth or fifth piece by difficulty; on
					// EASY, for example, after pieces 3, 6 and 9, but never on the last piece,
					// which takes the completion branch.
					if(difficulty == PuzzleScene.PuzzleDifficulty.EASY && m_NbPiecePlaced%3 == 0 || 
					   difficulty == PuzzleScene.PuzzleDifficulty.MEDIUM && m_NbPiecePlaced%4 == 0 ||
					   difficulty == PuzzleScene.PuzzleDifficulty.HARD && m_NbPiecePlaced%5 == 0){
						// Play you're doing a great job!
						PlayLocalizedSoundsEncourage();
					}

				}

			}else if(aArgs is PuzzlePiece.ePuzzleAnimationState && (PuzzlePiece.ePuzzleAnimationState) aArgs == PuzzlePiece.ePuzzleAnimationState.Picked){

				// A pick counts the piece about to be placed, so picking the last loose piece
				// hides the more-apps button before it snaps.
				int nbPiecesRightNow = m_NbPiecePlaced + 1;
				if(nbPiecesRightNow >= m_SubjectsList.Count){
					MoreAppsManager.Instance.HideMoreAppsButtonImmediately();
				}
			}

		}
	}
}
