using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the filter panel: the filter's name, a mark when it is the selected one and the
/// toggle that installs it on the camera.
/// </summary>
public class FilterCell : MonoBehaviour
{
	#region Actions

	public void initWithData(FilterPanelController panel, FilterData data)
	{
		mPanel = panel;
		mData = data;
		filterName.text = data.displayName;
		mIsInitialized = true;
	}

	// called when click on the cell
	public void onItemClick()
	{
		mPanel.itemSelected(mData);
	}

	// called when the installed toggle changes
	public void onInstalledChanged(bool isOn)
	{
		mData.isAdded = isOn;
		mPanel.itemChanged(isOn, mData);
	}

	/// <summary>
	/// Shows the selection mark only on the cell of the given filter.
	/// </summary>
	public void deselectItemExcept(FilterData data)
	{
		selectedMark.SetActive(mData == data);
	}

	#endregion

	#region Inspector settings
	public Text filterName;
	public Toggle installedToggle;
	public GameObject selectedMark;
	#endregion

	#region Public properties
	public bool IsInitialized
	{
		get
		{
			return mIsInitialized;
		}
	}

	public FilterData Data
	{
		get
		{
			return mData;
		}
	}
	#endregion

	#region Private fields
	private FilterPanelController mPanel;
	private FilterData mData;
	private bool mIsInitialized = false;
	#endregion
}
