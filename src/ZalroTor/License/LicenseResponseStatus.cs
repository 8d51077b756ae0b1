/*
 * Names license response outcomes. OK is 0, so an unset LicenseResponseStatus reads as OK;
 * UNKNOWN_FORMAT is 12.
 */
using UnityEngine;
using UnityEngine.Networking;
using ZalroTor.DialogPopupWindow;
using ZalroTor.License;

namespace ZalroTor.License
{
	public enum LicenseResponseStatus
	{
		OK,
		LICENSE_EMPTY,
		LICENSE_NOT_FOUND,
		LICENSE_DISABLED,
		LICENSE_EXPIRED,
		ACTIVATION_SERVER_ERROR,
		INVALID_INPUT,
		NO_SPARE_ACTIVATIONS,
		NO_ACTIVATION_FOUND,
		NO_REACTIVATION_ALLOWED,
		OTHER_ERROR,
		NETWORK_ERROR,
        UNKNOWN_FORMAT
	}


}
