/*
 * Sizes a three-piece box (left, middle and right pieces) so it spans a content length plus an
 * extra margin. Start measures the two end pieces together and the middle piece from their
 * renderer bounds, on the y axis when vertical expansion is set and on x otherwise, then applies
 * the default size if it is positive. UpdateBoxSize stretches or tiles the middle piece and moves
 * one end piece onto the anchor. It needs Start to have run first, because both measured sizes
 * stay zero until then.
 */
using UnityEngine;

public class ScalableBox : MonoBehaviour {

	public float m_DefaultSize;
	public float m_ExtraPct = 0.20f;
	public bool m_IsExpendingRight = true;
	public GameObject m_LeftPiece, m_MiddlePiece, m_RightPiece;
	public Transform m_ExpendAnchor;
	public bool m_StretchTexture; // should the texture be stretched or repeated
	public bool m_ExpandVertically; // the direction of the stretch is vertical

	float m_InitialSize, m_MiddleSize;

	// Use this for initialization
	void Start () {
		if(m_ExpandVertically){
			m_InitialSize = (m_LeftPiece.GetComponentInChildren<Renderer>().bounds.extents.y + m_RightPiece.GetComponentInChildren<Renderer>().bounds.extents.y) * 2.0f;
			m_MiddleSize = m_MiddlePiece.GetComponentInChildren<Renderer>().bounds.extents.y * 2.0f;
		}else{
			m_InitialSize = (m_LeftPiece.GetComponentInChildren<Renderer>().bounds.extents.x + m_RightPiece.GetComponentInChildren<Renderer>().bounds.extents.x) * 2.0f;
			m_MiddleSize = m_MiddlePiece.GetComponentInChildren<Renderer>().bounds.extents.x * 2.0f;
		}
		
		if(m_DefaultSize > 0.0f){
			UpdateBoxSize(m_DefaultSize);
		}
	}

	void OnDestroy(){
	}


	public void UpdateBoxSize(float contentSize){
		// When the padded content fits within the two end pieces alone, the middle piece is
		// flattened to zero scale.
		if(contentSize * (1.0f + m_ExtraPct) <= m_InitialSize){
			Vector3 scale = m_MiddlePiece.transform.localScale;
			scale.x = 0.0f;
			m_MiddlePiece.transform.localScale = scale;
		}else{
			// The number of middle-piece widths needed past the ends: content 10 with 0.20 extra
			// gives 12, and with ends totalling 4 and a middle of 2 this is (12 - 4) / 2 = 4.
			float middleMult = (contentSize * (1.0f + m_ExtraPct) - m_InitialSize) / m_MiddleSize;
			if(!m_StretchTexture){
				// When tiling, the count is rounded up to whole repeats (3.2 becomes 4), and the
				// texture repeats that many times so each tile keeps its proportions.
				middleMult = Mathf.CeilToInt(middleMult);
				Vector2 middleTextureScale = m_MiddlePiece.GetComponentInChildren<Renderer>().material.mainTextureScale;
				middleTextureScale.x = middleMult;
				m_MiddlePiece.GetComponentInChildren<Renderer>().material.mainTextureScale = middleTextureScale;
			}
			Vector3 middleScale = m_MiddlePiece.transform.localScale;
			middleScale.x = middleMult;
			m_MiddlePiece.transform.localScale = middleScale;
		}
		
		// Only the end piece on the growing side is moved to the anchor.
		if(m_IsExpendingRight){
			m_RightPiece.transform.position = m_ExpendAnchor.position;
		}else{
			m_LeftPiece.transform.position = m_ExpendAnchor.position;
		}
	}
	
	
}
