/*
 * Looks up a loaded object of type T on first access, caches it, and searches again whenever the
 * cache is null.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviourをシングルトンにするスクリプトの鋳型
/// </summary>
/// <typeparam name="T">Monoを継承したクラス名</typeparam>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	
	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (T) FindObjectOfType(typeof(T));
			}
			
			return instance;
		}
	}
}
