/*
 * Keeps the signed-in user's info on a GameObject for other components to read.
 */
using API;
using UnityEngine;

public class AuthenticationData : MonoBehaviour
{
    public UserInfo UserInfo;

}
