/*
 * Two request formats: XML at 0, which is the default, and JSON at 1.
 */
using ExitGames.Client;
using Photon;
using UnityEngine;
public enum RequestFormat
{
    XML,
    JSON
}
