/*
 * A CarretaSM subclass that adds no members of its own.
 */
using System ;
using UnityEngine ;
using Boo.Lang ;

[System.Serializable]
public class FlappySM : CarretaSM {
}
