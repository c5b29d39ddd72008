using UnityEngine;

/// <summary>
/// Update returns a bool so the owning list can tell whether the element should be ended.
/// </summary>
public interface ISafeListElement
{
	void Start();
	bool Update();
	void End();
}

public interface IButton
{
	void OnButton();										// when we press simplebutton

	void OnButtonDown();								// when we press down on button
	void OnButtonUp();									// when we press up on down button
	void OnRaycastHit(Vector3 pos);						// when we press raycast
}
