/*
 * Waits for any key, then loads the title scene asynchronously. isLoading makes sure a held key
 * starts only one load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Key2Nextscene : MonoBehaviour {
	bool isLoading;

	void Update() {
		if ( Input.anyKey && !isLoading ) {
			isLoading = true;
			StartCoroutine( LoadNextScene() );
		}
	}
	
	private IEnumerator LoadNextScene() {
		AsyncOperation async = SceneManager.LoadSceneAsync( "titleScene" );
		while ( !async.isDone ) {
			yield return null;
		}
	}
}
