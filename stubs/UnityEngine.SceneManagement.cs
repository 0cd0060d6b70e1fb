// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). It is not Unity: a scene is built
// by the code that the host registered under its name, at the end of the frame in which it is asked for.
namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName){
			Engine.loading = sceneName;
		}
		public static AsyncOperation LoadSceneAsync(string sceneName){
			Engine.loading = sceneName;
			return Engine.loadOperation = new AsyncOperation();
		}
	}
}
