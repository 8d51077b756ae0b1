using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The Static and Animated tabs of the filter panel.
/// </summary>
public class AnimatedOrStaticTabController : MonoBehaviour
{
	#region Actions

	// called by the Static tab
	public void StaticTabClick()
	{
		onTabClicked(StaticOrAnimated.Static);
	}

	// called by the Animated tab
	public void AnimatedTabClick()
	{
		onTabClicked(StaticOrAnimated.Animated);
	}

	#endregion

	#region Public fields
	public UnityAction<StaticOrAnimated> onTabClicked;
	#endregion
}
