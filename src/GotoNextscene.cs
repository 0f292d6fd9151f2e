/*
 * As soon as the component is enabled, loads the title scene asynchronously, yielding each frame
 * until loading completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GotoNextscene : MonoBehaviour {
	void OnEnable() {
		StartCoroutine( LoadNextScene() );
	}

	private IEnumerator LoadNextScene() {
        
		AsyncOperation async = SceneManager.LoadSceneAsync( "titleScene" );
		while ( !async.isDone ) {
			yield return null;
		}
	}
}
