/*
 * Contract for objects that initialize and then run callbacks after Init.
 */
using UnityEngine;

public interface IInitDependent {
	void Init();
	void CallAfterInit(System.Action callback);
}
