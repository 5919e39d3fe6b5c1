// Stand-in for the "TextSize" helper for TextMesh (a third-party script the game uses to measure a
// TextMesh's text and to break it into lines). Written from the game's calls: new TextSize(textMesh),
// .width and .FitToWidth(wantedWidth). It works only through public Unity API: a text's width is the
// world width of the TextMesh's renderer bounds while the TextMesh shows that text.
using System.Collections.Generic;
using UnityEngine;

public class TextSize
{
	readonly TextMesh textMesh;

	public TextSize(TextMesh textMesh)
	{
		this.textMesh = textMesh;
	}

	/// <summary>The world width of the TextMesh's current text (its renderer's bounds), read now.</summary>
	public float width
	{
		get
		{
			if (!textMesh) return 0f;
			Renderer r = textMesh.renderer;
			return r ? r.bounds.size.x : 0f;
		}
	}

	/// <summary>Breaks the text into lines between words so no line is wider than wantedWidth.
	/// Existing line breaks are kept; a line that already fits is left as it is; a single word wider
	/// than wantedWidth stays alone on its own line.</summary>
	public void FitToWidth(float wantedWidth)
	{
		if (!textMesh) return;
		string original = textMesh.text ?? "";
		var result = new List<string>();
		foreach (string paragraph in original.Split('\n'))
		{
			if (Measure(paragraph) <= wantedWidth)
			{
				result.Add(paragraph);
				continue;
			}
			string line = null;
			foreach (string word in paragraph.Split(' '))
			{
				if (word.Length == 0) continue;
				if (line == null) { line = word; continue; }
				string candidate = line + " " + word;
				if (Measure(candidate) <= wantedWidth) line = candidate;
				else { result.Add(line); line = word; }
			}
			result.Add(line ?? "");
		}
		textMesh.text = string.Join("\n", result);
	}

	float Measure(string line)
	{
		textMesh.text = line;
		return width;
	}
}
