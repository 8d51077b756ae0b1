/*
 * Runs the list of filter cells. Init pairs each FilterData from FilterDataContainer with the cell
 * at the same index. Cells are shown only when they pass the licence check, the DirectX
 * requirement, the selected Static/Animated tab and the search text. Toggling a cell calls
 * itemChanged, which installs or removes the filter on CameraFilterController, records it through
 * ActionsController when IsNeedAddAction is true, and opens its settings in
 * FilterSettingsController. Selecting a cell calls itemSelected, which closes the colour picker,
 * deselects the other cells and shows the filter's settings.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class FilterPanelController : MonoBehaviour
{
	#region Spec properties

	/// <summary>
	/// Null until the first controller's Start runs. A later controller does not replace it.
	/// </summary>
	public static FilterPanelController Instance
	{
		get
		{
			return msInstance;
		}
	}

	public bool IsNeedAddAction
	{
		get
		{
			return isNeedAddAction;
		}

		set
		{
			isNeedAddAction = value;
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	private void Start()
	{
		if (msInstance == null)
		{
			msInstance = this;
		}

		Init();
	}

	/// <summary>
	/// use this to create new filters
	/// </summary>
	public void Init()
	{
		mAnimator = GetComponent<Animator>();

		// Data is paired with cells by index, so cellList needs at least as many cells as the
		// filter list has entries. Cells past the end of the list stay uninitialized.
		instantiateFromList(FilterDataContainer.sharedInstance.fullFilterList);

		// Selects the first cell so a filter's settings are shown from the start.
		if (cellList.Count > 0)
		{
			cellList[0].onItemClick();
		}

		if (scroll != null)
		{
			scroll.scrollSensitivity = 100.0f;
		}
		//зарегистрировать листенер, чтобы он обновлял настройки показываемых фильтров, при изменении
		animatedOrStaticTabController.onTabClicked = (StaticOrAnimated element) =>
		{
			effectType = element;
			CheckListOfFilterCellOnCondition(searchField.text);
		};
	}

	public void OpenBtnClick()
	{
		// mIsOpened starts true, so the first click closes the panel.
		mIsOpened = !mIsOpened;
		if (mIsOpened)
			OpenPanel();
		else
			ClosePanel();
	}

	private void OpenPanel()
	{
		mAnimator.SetBool("Opened", true);
	}

	private void ClosePanel()
	{
		mAnimator.SetBool("Opened", false);
	}

	public void searchChanged(string newText)
	{
		CheckListOfFilterCellOnCondition(searchField.text);

		// A vertical normalized position of 1 is the top of the ScrollRect.
		scroll.verticalNormalizedPosition = 1.0f;
	}

	/// <summary>
	/// On deselection, DeinstalFilter receives the data while its field values are still the edited
	/// ones. The values are then reset to their defaults, so adding the filter again starts from
	/// the defaults.
	/// </summary>
	public void itemChanged(bool isSelected, FilterData data)
	{
		if (isSelected)
		{
			if (IsNeedAddAction)
			{
				ActionsController.Instance.InstalFilter(data.name);
			}
			CameraFilterController.sharedInstance.installFilter(data.name);
		}
		else
		{
			if (IsNeedAddAction)
			{
				ActionsController.Instance.DeinstalFilter(data);
			}
			data.settings.FillCurrentValuesAsDefault();
			CameraFilterController.sharedInstance.deinstallFilter(data.name);
		}
		settingsController.openSettingsForFilter(data, isSelected);
	}

	public void itemSelected(FilterData data)
	{
		ColorPickerController.Instance.CloseColorPicker();

		foreach (var cell in cellList)
		{
			if (cell.IsInitialized)
			{
				cell.deselectItemExcept(data);
			}
		}
		settingsController.openSettingsForFilter(data, data.isAdded);
	}

	private void instantiateFromList(List<FilterData> list)
	{
		int i = 0;
		// Any device version string that begins with "Direct" counts as DirectX. For example, with
		// "OpenGL ES 3.0" a filter marked isDirectXSupportOnly is hidden, while other filters pass
		// this check.
		bool isDirectX = SystemInfo.graphicsDeviceVersion.StartsWith("Direct");

		foreach (FilterData data in list)
		{
			FilterCell cell = cellList[i];

			data.settings.FillCurrentValuesAsDefault();
			cell.initWithData(this, data);

			bool dXFilter = !data.isDirectXSupportOnly || (isDirectX && data.isDirectXSupportOnly);
			// A pro filter shows only with a pro licence, and other filters always pass this part.
			// effectType starts as Animated, so at first only animated filters are shown.
			cell.gameObject.SetActive((LicenseInfo.isPro && data.isPro || !data.isPro) && dXFilter && data.filterType == effectType);
			i++;
		}

		scroll.Rebuild(CanvasUpdate.MaxUpdateValue);
	}

	/// <summary>
	/// Unchecking the toggle lets the toggle's handler deinstall each added filter. Cells that were
	/// never given a filter are skipped.
	/// </summary>
	public void Reset()
	{

		foreach (var cell in cellList)
		{
			if (cell.IsInitialized && cell.Data.isAdded)
			{
				cell.installedToggle.isOn = false;
			}
		}

	}

	/// <summary>
	/// Returns null when no initialized cell has that filter name.
	/// </summary>
	public FilterCell GetCellWithFilter(string filterName)
	{
		return cellList.Find(
			obj =>
				obj.IsInitialized && obj.Data.name.Equals(filterName)
		);
	}

	private void CheckListOfFilterCellOnCondition(string search)
	{
		bool isDirectX = SystemInfo.graphicsDeviceVersion.StartsWith("Direct");
		// Matching is a case-insensitive substring test on the cell's displayed name, and an empty
		// search matches every cell.
		string searchLower = search.ToLower();
		foreach (FilterCell cell in cellList)
		{
			// A cell that was never given a filter has no data to match.
			if (!cell.IsInitialized)
			{
				continue;
			}
			var isActiveOnSearch = cell.filterName.text.ToLower().Contains(searchLower);
			bool dXFilter = !cell.Data.isDirectXSupportOnly || (isDirectX && cell.Data.isDirectXSupportOnly);
			var fitCondition = (effectType == cell.Data.filterType);
			cell.gameObject.SetActive((LicenseInfo.isPro && cell.Data.isPro || !cell.Data.isPro) && isActiveOnSearch && dXFilter && fitCondition);
		}
	}

	public void ClearAllEffect()
	{
		foreach (FilterCell cell in cellList)
		{
			if (cell.installedToggle.isOn)
			{
				cell.installedToggle.isOn = false;
			}
		}
	}
	#endregion

	#region Private fields and constants

	private static FilterPanelController msInstance;

	#endregion

	#region Inspector settings

	public InputField searchField;
	public GameObject filterItemPrefab;
	public ScrollRect scroll;

	//controller of filter setting to recieve value of filter item togg events
	public FilterSettingsController settingsController;
	public AnimatedOrStaticTabController animatedOrStaticTabController;
	private Animator mAnimator;
	private bool mIsOpened = true;
	#endregion

	#region Public fields, properties and constants

	[HideInInspector]
	public List<FilterCell> cellList = new List<FilterCell>();
	private bool isNeedAddAction = true;
	private StaticOrAnimated effectType = StaticOrAnimated.Animated;
	#endregion

}
