/*
 * Holds per-object layout settings: alignment, aspect-ratio flag, border flag, four margins,
 * rotation, a page-advance flag and the table column and row separators. Setters store values as
 * given, with no range or null checks. Every field starts at its type default, except
 * KeepAspectRatio, which starts true, and the separators, which match CCDoc.TABLESEP_COL and
 * TABLESEP_ROW.
 */
using SelvaNex.AceView;
using GalneVia.Draw;

namespace GalneVia.Doc {
	internal class CObjectProp {
		private int m_align;
		/// <summary>
		/// Starts true, unlike the other flags here, which start false.
		/// </summary>
		private bool m_keepAspectRatio = true;
		private bool m_objectBorderOn;

		private double	m_objectMarginBottom;
		private double	m_objectMarginLeft;
		private double	m_objectMarginRight;
		private double	m_objectMarginTop;

		private double	m_objectRotation;
		private bool	m_pageAdvance;

		/// <summary>
		/// These defaults must stay equal to CCDoc's TABLESEP_COL and TABLESEP_ROW to keep the two
		/// sources of separators in step.
		/// </summary>
		private string m_tableSepCol = "|";
		private string m_tableSepRow = ";";

		internal CObjectProp() {
		}

		internal bool KeepAspectRatio {
			get {
				return m_keepAspectRatio;
			}
			set {
				m_keepAspectRatio = value;
			}
		}

		internal int Align {
			get {
				return m_align;
			}
			set {
				m_align = value;
			}
		}

		internal bool BorderOn {
			get {
				return m_objectBorderOn;
			}
			set {
				m_objectBorderOn = value;
			}
		}

		/// <summary>
		/// Margins accept any double, negative or zero included.
		/// </summary>
		internal double ObjectMarginBottom {
			get {
				return m_objectMarginBottom;
			}
			set {
				m_objectMarginBottom = value;
			}
		}

		internal double ObjectMarginLeft {
			get {
				return m_objectMarginLeft;
			}
			set {
				m_objectMarginLeft = value;
			}
		}

		internal double ObjectMarginRight {
			get {
				return m_objectMarginRight;
			}
			set {
				m_objectMarginRight = value;
			}
		}

		internal double ObjectMarginTop {
			get {
				return m_objectMarginTop;
			}
			set {
				m_objectMarginTop = value;
			}
		}

		internal double Rotation {
			get {
				return m_objectRotation;
			}
			set {
				m_objectRotation = value;
			}
		}

		internal bool PageAdvance {
			get {
				return m_pageAdvance;
			}
			set {
				m_pageAdvance = value;
			}
		}

		internal string TableSepCol {
			get {
				return m_tableSepCol;
			}
			set {
				m_tableSepCol = value;
			}
		}

		internal string TableSepRow {
			get {
				return m_tableSepRow;
			}
			set {
				m_tableSepRow = value;
			}
		}
	}
}
