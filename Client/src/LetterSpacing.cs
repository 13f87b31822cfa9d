//字母间距组件Letter Spacing

using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Mesh effect for a Text that widens or narrows letter spacing by shifting each character's quad
/// horizontally, measured in hundredths of the font size.
/// </summary>
[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
public class LetterSpacing : BaseMeshEffect
{
	[SerializeField] private float m_spacing;

	protected LetterSpacing() {}

	public float spacing
	{
		get { return m_spacing; }
		set
		{
			// Only a real change marks the vertices dirty, so setting the same value triggers no
			// mesh rebuild.
			if (m_spacing == value)
				return;
			m_spacing = value;

			if (graphic != null)
				graphic.SetVerticesDirty();
		}
	}

	public override void ModifyMesh(Mesh mesh)
	{
		//get all UIVertexes
		List<UIVertex> uiVertexes = new List<UIVertex>();
		using (VertexHelper vertexHelper = new VertexHelper(mesh))
			vertexHelper.GetUIVertexStream(uiVertexes);
		
		// An inactive effect returns before FillMesh, so the mesh keeps its unshifted vertices.
		if (!IsActive())
			return;

		Text text = GetComponent<Text>();
		if (text == null)
		{
			Debug.LogWarning("LetterSpacing: Missing Text component");
			return;
		}
		
		string[] lines = text.text.Split('\n');
		
		Vector3 strPosition;
		// Shift per character step, e.g. spacing 10 at font size 20 gives 2 units.
		float letterOffset = (this.spacing * text.fontSize / 100);
		// Left, centre or right alignment moves the whole line back by none, half or all of its
		// added width, so the line stays anchored the same way.
		float alignmentFactor = 0;
		int glyphIdx = 0;
		
		switch (text.alignment)
		{
		case TextAnchor.LowerLeft:
		case TextAnchor.MiddleLeft:
		case TextAnchor.UpperLeft:
			alignmentFactor = 0f;
			break;
		case TextAnchor.LowerCenter:
		case TextAnchor.MiddleCenter:
		case TextAnchor.UpperCenter:
			alignmentFactor = 0.5f;
			break;
		case TextAnchor.LowerRight:
		case TextAnchor.MiddleRight:
		case TextAnchor.UpperRight:
			alignmentFactor = 1f;
			break;
		}
		
		// for every line in text
		for (int lineIdx = 0; lineIdx < lines.Length; lineIdx++)
		{
			string line_ = lines[lineIdx];
			
			// modify positions
			float lineOffset = (((line_.Length - 1) * letterOffset) * alignmentFactor);
			for (int charIdx = 0; charIdx < line_.Length; charIdx++)
			{
				//6 vertexes for every char
				int vIdx_0 = glyphIdx * 6;
				int vIdx_1 = glyphIdx * 6 + 1;
				int vIdx_2 = glyphIdx * 6 + 2;
				int vIdx_3 = glyphIdx * 6 + 3;
				int vIdx_4 = glyphIdx * 6 + 4;
				int vIdx_5 = glyphIdx * 6 + 5;
				if (vIdx_3 > uiVertexes.Count - 1)//increase the index of the last character to avoid index out  of  bounds errors
					return;
				
				//get UIVertex
				UIVertex uiVertex_0 = uiVertexes[vIdx_0];
				UIVertex uiVertex_1 = uiVertexes[vIdx_1];
				UIVertex uiVertex_2 = uiVertexes[vIdx_2];
				UIVertex uiVertex_3 = uiVertexes[vIdx_3];
				UIVertex uiVertex_4 = uiVertexes[vIdx_4];
				UIVertex uiVertex_5 = uiVertexes[vIdx_5];
				
				//new pos
				strPosition = Vector3.right * (letterOffset * charIdx - lineOffset);
				uiVertex_0.position += strPosition;
				uiVertex_1.position += strPosition;
				uiVertex_2.position += strPosition;
				uiVertex_3.position += strPosition;
				uiVertex_4.position += strPosition;
				uiVertex_5.position += strPosition;
				
				//set to uiVertexes
				uiVertexes[vIdx_0] = uiVertex_0;
				uiVertexes[vIdx_1] = uiVertex_1;
				uiVertexes[vIdx_2] =  uiVertex_2;
				uiVertexes[vIdx_3] = uiVertex_3;
				uiVertexes[vIdx_4] = uiVertex_4;
				uiVertexes[vIdx_5] = uiVertex_5;
				
				// Glyphs are counted across the whole text, one quad of six stream vertices per
				// character including spaces. The extra step after each line passes over the quad
				// taken by the newline.
				glyphIdx++;
				
			}// End for character
			//Skip newline char
			glyphIdx++;
		} // End For Line
		
		// Rebuilds the mesh from the shifted triangle stream, replacing its previous contents.
		using (VertexHelper vertexHelper = new VertexHelper())
		{
			vertexHelper.AddUIVertexTriangleStream(uiVertexes);
			vertexHelper.FillMesh(mesh);
		}
		
	}
}
