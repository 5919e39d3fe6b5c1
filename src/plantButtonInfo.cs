/*
 * Component with no logic that holds the same set of inspector references as objectButtonInfo, for
 * a plant button.
 */
using System;
using UnityEngine;

[Serializable]
public class plantButtonInfo
	:MonoBehaviour
{
	public TextMesh nameText;
	public TextMesh costText;
	public GameObject softRender;
	public GameObject hardRender;
	public GameObject lockedRender;
	public TextMesh timeText;
	public TextMesh expText;
	public TextMesh softRewardText;
	public TextMesh levelText;
	public Renderer mTextureRenderer;
}
