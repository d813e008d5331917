using UnityEngine;
using UnityEngine.Networking;
