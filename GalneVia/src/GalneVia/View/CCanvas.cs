/*
 * Connects a canvas control, a viewer and the viewer's document to a rectangle tracker, so that
 * document objects can be selected, moved, resized, aligned, copied, pasted, removed and restored
 * with the mouse. Canvas mouse events go first to the parent container and then drive the tracker.
 * The tracker's rubber band callbacks write new geometry back into document objects and repaint
 * from the viewer's preview bitmap. The selection lives in the tracker as parallel rect and tag
 * lists, where each tag is a document index. Coordinates pass through the viewer between client
 * pixels and page units. The shift flag and the drag-drop mode, set by key and mouse handlers,
 * change how later mouse events are handled.
 */
using Generic.Util;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SelvaNex.AceView;

namespace GalneVia.View
{
	internal class CCanvas
	{
		AceViewer					m_viewer				= null;
		Document					m_document				= null;
		CMessage					m_clsMessage			= null;
		GalneVia.Form.Canvas				m_canvas				= null;

		/// <summary>
		/// Holds the current selection: the screen rectangles, and the document indices as tags,
		/// kept at matching positions.
		/// </summary>
		CRectTracker				m_tracker				= null;
		/// <summary>
		/// Set from KeyDown and cleared on any KeyUp; it makes a click toggle selection instead of
		/// replacing it.
		/// </summary>
		bool						m_bShiftKey				= false;

		/// <summary>
		/// While true, mouse down and wheel are ignored and the next mouse up ends the drag instead
		/// of tracking.
		/// </summary>
		bool						m_bDragDropMode			= false;
		Cursor						m_dragDropCursor		= null;

		/// <summary>
		/// Objects taken out by the last RemoveSelectedObjects; Undo empties it after putting them
		/// back.
		/// </summary>
		CCollection					m_ccUndoBuffer			= null;
		/// <summary>
		/// Shallow clones made by CopySelectedObjects; Paste swaps each entry for a fresh clone
		/// after use.
		/// </summary>
		CCollection					m_ccCopyBuffer			= null;

		////////////////////
		//  Constructors  //
		////////////////////
		internal CCanvas()
		{
		}

		/// <summary>
		/// The constructor to use for a working canvas; the parameterless one leaves every field
		/// null.
		/// </summary>
		internal CCanvas( GalneVia.Form.Canvas canvas, AceViewer viewer, CMessage clsMessage )
		{
			m_canvas = canvas;
			m_clsMessage = clsMessage;
			m_viewer = viewer;
			m_document = m_viewer.GetDocument();

			m_ccUndoBuffer = new CCollection();
			m_ccCopyBuffer = new CCollection();

			// The tracker starts with all nine handle flags on and free aspect;
			// GetObjectHandleMask narrows this for each object.
			m_tracker = new CRectTracker( m_canvas );
			m_tracker.KeepAspect = false;
			m_tracker.HandleMask = m_tracker.MakeHandleMask( 1, 1, 1, 1, 1, 1, 1, 1, 1 );

			m_tracker.rubberBandSelect += new RubberBandSelect( Tracker_RubberBandSelect );
			m_tracker.rubberBandResize += new RubberBandResize( Tracker_RubberBandResize );
			m_tracker.rubberBandMove += new RubberBandMove( Tracker_RubberBandMove );
			m_canvas.RectTracker = m_tracker;

			m_canvas.Click += new EventHandler( Canvas_Click );
			m_canvas.MouseUp += new MouseEventHandler( Canvas_MouseUp );
			m_canvas.DoubleClick += new EventHandler( Canvas_DoubleClick );
			m_canvas.MouseMove += new MouseEventHandler( Canvas_MouseMove );
			m_canvas.MouseDown += new MouseEventHandler( Canvas_MouseDown );
			m_canvas.MouseWheel += new MouseEventHandler( Canvas_MouseWheel );
			m_canvas.KeyDown += new KeyEventHandler( Canvas_KeyDown );
			m_canvas.KeyPress += new KeyPressEventHandler( Canvas_KeyPress );
			m_canvas.KeyUp += new KeyEventHandler( Canvas_KeyUp );
		}

		////////////////
		//  Methods   //
		////////////////
		public void StartDragDrop( Cursor cursor )
		{
			// Drag-drop starts only while the viewer allows object editing; otherwise nothing
			// changes.
			if( !m_viewer.ObjectEdit ) return;
			// Capturing the mouse lets the canvas get the mouse up even when the button is
			// released outside it.
			m_canvas.Capture = true;
			m_bDragDropMode = true;

			if( cursor == null )
				m_dragDropCursor = Cursors.AppStarting;
			else
				m_dragDropCursor = cursor;

			m_canvas.Cursor = m_dragDropCursor;
		}

		/////////////////
		//  Operation  //
		/////////////////
		public void EnableTracker( bool bEnable )
		{
			m_tracker.Enabled = bEnable;
		}

		public int MinTrackerWidth
		{
			get
			{
				return m_tracker.MinTrackerWidth;
			}

			set
			{
				m_tracker.MinTrackerWidth = value;
			}
		}

		public int MinTrackerHeight
		{
			get
			{
				return m_tracker.MinTrackerHeight;
			}

			set
			{
				m_tracker.MinTrackerHeight = value;
			}
		}

		public void Repaint()
		{
			m_tracker.Repaint();
		}

		public void SetDocument( Document document )
		{
			m_document = document;
		}

		public void SelectObject( string name )
		{
			// An empty name clears the whole selection; a name not in the document is ignored.
			if( name == "" )
			{
				m_tracker.Reset();
				m_tracker.ClearTrackerDisplay();
				return;
			}

			int index = m_document.GetObjectIndex( name );
			if( index < 0 ) return;

			// The object is added to any selection already present, not put in its place.
			AddSelect( index );
			CObject obj = (CObject)m_document.GetObject( index );
			m_tracker.HandleMask = GetObjectHandleMask( obj );

			m_tracker.Update();
		}

		public void SelectAll()
		{
			m_tracker.ClearSelectList();

			int count = m_document.GetObjectCount();
			for( int i = 0; i < count; i ++ )
				AddSelect( i );

			m_tracker.Update();
		}

		/// <summary>
		/// Turns each tag, a document index, into its object name, in the order of the selection
		/// lists.
		/// </summary>
		public string[] GetSelectedObjects()
		{
			int index;

			int count = m_tracker.TagList.Count;
			string[] sarr = new string[count];
			for( int i = 0; i < count; i ++ )
			{
				index = (int)m_tracker.TagList[i];
				sarr[i] = m_document.GetObjectName( index );
			}

			return sarr;
		}

		/// <summary>
		/// Every selected object is stored in the undo buffer under its name before any removal.
		/// Names are gathered first because removing objects may shift the document indices that
		/// the tags refer to.
		/// </summary>
		public void RemoveSelectedObjects()
		{
			string[] sarr = GetSelectedObjects();
			if( sarr.Length == 0 ) return;

			m_ccUndoBuffer.Clear();

			string name;
			CObject obj;
			for( int i = 0; i < sarr.Length; i ++ )
			{
				name = sarr[i];
				obj = (CObject)m_document.GetObject( name );
				m_ccUndoBuffer.Add( name, obj );
			}

			for( int i = 0; i < sarr.Length; i ++ )
			{
				name = sarr[i];
				m_document.RemoveObject( name );
			}

			m_tracker.Reset();
		}

		/// <summary>
		/// Each stored object is added again under a fresh unique name, so it may not get its
		/// former name back. Example: with objects obj0 and obj1 left, a restored object gets obj2
		/// if that name is free. The restored objects then become the new selection.
		/// </summary>
		public void Undo()
		{
			int count = m_ccUndoBuffer.Count;
			if( count == 0 ) return;

			Collection c = new Collection();

			CObject obj;
			string name, unqName;
			int index;
			for( int i = 0; i < count; i ++ )
			{
				obj			= (CObject)m_ccUndoBuffer.Item( i );
				unqName		= GetUniqueName( m_document );
				obj.Name	= unqName;
				m_document.AddObject( obj );
				c.Add( unqName );
			}

			m_ccUndoBuffer.Clear();

			m_tracker.ClearSelectList();

			count = c.Count;
			for( int i = 0; i < count; i ++ )
			{
				name = (string)c.Item( i );
				index = m_document.GetObjectIndex( name );
				AddSelect( index );
			}
		}

		/// <summary>
		/// Counts up from the current object count until a name is free. Example: with 3 objects
		/// and obj3 taken, it tries obj4 and returns that if free.
		/// </summary>
		private string GetUniqueName( Document doc )
		{
			int count = doc.GetObjectCount();
			string name;

			name = "obj" + count.ToString();

			while( doc.GetObjectIndex( name ) != -1 )
			{
				count ++;
				name = "obj" + count.ToString();
			}

			return name;
		}

		/// <summary>
		/// A new copy replaces the buffer's old contents; an empty selection leaves the buffer as
		/// it was.
		/// </summary>
		public void CopySelectedObjects()
		{
			string[] sarr = GetSelectedObjects();
			if( sarr.Length == 0 ) return;

			m_ccCopyBuffer.Clear();

			string name;
			CObject obj, clone;
			for( int i = 0; i < sarr.Length; i ++ )
			{
				name = sarr[i];
				obj = (CObject)m_document.GetObject( name );
				clone = obj.ShallowClone();
				///////////////////////////
				//  Memory properties    //
				///////////////////////////
				m_ccCopyBuffer.Add( name, clone );
				// The shallow clone is not relied on for the Buffer memory property; image objects
				// have it set on the clone explicitly.
				if( obj.Type == (int)CObject.Types.Image && 
						obj.MemPropertyExists( "Buffer" ) )
				{
					clone.SetMemProperty( "Buffer", obj.GetMemProperty( "Buffer" ) );
				}
			}
		}

		/// <summary>
		/// Each buffered object is renamed, moved by offset in page units on both axes, and added
		/// to the document. The pasted objects become the selection.
		/// </summary>
		public void Paste( double offset )
		{
			int count = m_ccCopyBuffer.Count;
			if( count == 0 ) return;

			Collection c = new Collection();

			CObject obj, clone;
			string name, dupName;
			int index;
			for( int i = 0; i < count; i ++ )
			{
				obj			= (CObject)m_ccCopyBuffer.Item( i );
				dupName		= GetUniqueName( m_document );
				obj.Name	= dupName;
				obj.X		+= offset;
				obj.Y		+= offset;
				m_document.UpdateObject( obj );
				m_document.AddObject( obj );
				c.Add( dupName );
				// the next paste adds a copy of its own
				clone = obj.ShallowClone();
				if( obj.MemPropertyExists( "Buffer" ) )
					clone.SetMemProperty( "Buffer", obj.GetMemProperty( "Buffer" ) );
				m_ccCopyBuffer.SetItem( i, clone );
			}

			m_tracker.ClearSelectList();

			count = c.Count;
			for( int i = 0; i < count; i ++ )
			{
				name = (string)c.Item( i );
				index = m_document.GetObjectIndex( name );
				AddSelect( index );
			}
		}

		/// <summary>
		/// Each Align method lets the tracker move its rectangles first, then AlignObjects writes
		/// their top-left corners into the objects.
		/// </summary>
		public bool AlignLeft()
		{
			m_tracker.AlignRectList( CRectTracker.Align.left );
			return AlignObjects();
		}

		public bool AlignCenter()
		{
			m_tracker.AlignRectList( CRectTracker.Align.center );
			return AlignObjects();
		}

		public bool AlignRight()
		{
			m_tracker.AlignRectList( CRectTracker.Align.right );
			return AlignObjects();
		}

		public bool AlignTop()
		{
			m_tracker.AlignRectList( CRectTracker.Align.top );
			return AlignObjects();
		}

		public bool AlignMiddle()
		{
			m_tracker.AlignRectList( CRectTracker.Align.middle );
			return AlignObjects();
		}

		public bool AlignBottom()
		{
			m_tracker.AlignRectList( CRectTracker.Align.bottom );
			return AlignObjects();
		}

		/// <summary>
		/// Finds the objects whose screen rectangle intersects the rubber band; partial overlap is
		/// enough. Objects that have a Layer property are skipped, as in hit testing. The two lists
		/// match by position.
		/// </summary>
		private void SelectObjectsByRect( Rectangle rectRubberBand,
			out ArrayList arrRectList, out ArrayList arrTagList )
		{
			int count = m_document.GetObjectCount();

			arrRectList	= new ArrayList();
			arrTagList	= new ArrayList();

			Rectangle rect;
			CObject obj;
			for( int i = 0; i < count; i ++ )
			{
				obj = (CObject)m_document.GetObject( i );
				if( obj == null )					continue;
				if( obj.PropertyExists( "Layer" ) )	continue;

				rect = ToScreenRect( obj );

				if( rectRubberBand.IntersectsWith( rect ) )
				{
					arrRectList.Add( rect );
					arrTagList.Add( i );
				}
			}
		}

		/// <summary>
		/// One hit sets the single tracker; a line's rectangle is flattened to zero height or width
		/// first. Several hits become the multi-selection lists, and no hit clears the tracker.
		/// </summary>
		private void UpdateSelectedObjectTrackers( ArrayList arrRectList, ArrayList arrTagList )
		{
			if( arrRectList.Count == 1 )
			{
				Rectangle rect	= (Rectangle)arrRectList[0];
				CObject obj		= GetObject( (int)arrTagList[0] );
				if( obj != null )
				{
					if( obj.Type == (int)CObject.Types.HorzLine ) rect.Height = 0;
					if( obj.Type == (int)CObject.Types.VertLine) rect.Width = 0;
				}

				m_tracker.SetTracker( rect, arrTagList[0] );
				m_tracker.TrackerOn = true;
				m_tracker.Update();
			}
			else if( arrRectList.Count > 1 )
			{
				m_tracker.RectList	= arrRectList;
				m_tracker.TagList	= arrTagList;

				m_tracker.TrackerOn = true;
				m_tracker.Update();
			}
			else
			{
				m_tracker.Reset();
			}
		}

		/// <summary>
		/// Branch order matters. Shift plus a hit toggles that object in the selection. A plain
		/// click on an unselected object during multi-selection drops the selection. A click on
		/// empty space starts a rubber band. Any other click selects or keeps an object and starts
		/// tracking from the point.
		/// </summary>
		private void ProcessMouseDown( int x, int y )
		{
			int selectIndex, newTag;

			int tag = GetObjectIndexFromClientPos( x, y );
			if( m_bShiftKey && tag >= 0 )
			{
				selectIndex = GetSelectArrayIndex( tag );
				if( selectIndex >= 0 )
				{
					RemoveSelect( selectIndex );
				}
				else
				{
					AddSelect( tag );
				}
				m_tracker.Update();
				return;
			}

			if( m_tracker.IsMultiSelection() && !m_bShiftKey && tag >= 0 &&
				GetSelectArrayIndex( tag ) < 0 )
			{
				m_tracker.Reset();
				m_tracker.Update();
				return;
			}

			if( tag < 0 )
			{
				if( m_tracker.TrackerOn )
				{
					m_tracker.Reset();
					m_tracker.ClearTrackerDisplay();
				}
				m_tracker.Track( x, y );
				return;
			}

			CObject obj = GetObject( tag );

			if( !m_tracker.TrackerOn )
			{
				m_tracker.SetTracker( ToScreenRect( obj ), tag );
				m_tracker.TrackerOn = true;
				m_tracker.HandleMask = GetObjectHandleMask( obj );
				m_tracker.Update();
				m_tracker.Track( x, y );
			}
			else
			{
				if( !m_tracker.IsMultiSelection() )
				{
					// Keep-aspect and the handle mask are taken again from the clicked object,
					// since they change from object to object.
					m_tracker.KeepAspect = CString.ToBoolean( obj.GetProperty( "KeepAspectRatio", false ) );

					m_tracker.HandleMask = GetObjectHandleMask( obj );

					newTag = (int)m_tracker.Tag;
					if( newTag == tag )
					{
						m_tracker.Track( x, y );
					}
					else
					{
						m_tracker.SetTracker( ToScreenRect( obj ), tag );
						m_tracker.Update();
						m_tracker.Track( x, y );
					}
				}
				else
					m_tracker.Track( x, y );
			}
		}

		private CObject GetObject( int index )
		{
			return (CObject)m_document.GetObject( index );
		}

		/// <summary>
		/// Returns null when the tracker has no tag, for example when nothing is selected.
		/// </summary>
		private CObject GetObjectByTracker()
		{
			CObject obj = null;
			if( m_tracker.Tag != null )
				obj = GetObject( (int)m_tracker.Tag );
			return obj;
		}

		private Rectangle	ToScreenRect( CObject obj )
		{
			return ToScreenRect( obj.X, obj.Y, obj.W, obj.H );
		}

		/// <summary>
		/// Converts both page corners to client space and rounds the top-left and the size. ex and
		/// ey are zero, so the page width and height are used as given. Example: if the viewer maps
		/// page 10,10 to 20,20 and page 40,30 to 80,60, the result is 20,20 sized 60x40.
		/// </summary>
		private Rectangle	ToScreenRect( double x, double y, double w, double h )
		{
			int ex = 0;
			int ey = 0;

			Rectangle rect;

			double x1, y1, x2, y2;

			double width		= w + ex;	// element's width
			double height		= h + ey;	// element's height

			x1	= x;			y1	= y;
			x2	= x1 + width;	y2	= y1 + height;

			m_viewer.PageToClient( x1, y1, out x1, out y1 );
			m_viewer.PageToClient( x2, y2, out x2, out y2 );

			int x3 = CString.RoundToInteger( x1 );
			int y3 = CString.RoundToInteger( y1 );
			int x4 = CString.RoundToInteger( x2 - x1 );
			int y4 = CString.RoundToInteger( y2 - y1 );

			rect = new Rectangle( x3, y3, x4, y4 );

			return rect;
		}

		/// <summary>
		/// The reverse of ToScreenRect: both client corners go through ClientToPage, and the size
		/// comes from their difference, so no rounding is done here.
		/// </summary>
		private void		ToPageRect( Rectangle rect,
			out double x, out double y, out double w, out double h )
		{
			double	x1, y1, x2, y2;

			double x1t	= rect.X;
			double y1t	= rect.Y;
			double x2t	= x1t + rect.Width;
			double y2t	= y1t + rect.Height;

			m_viewer.ClientToPage( x1t, y1t, out x1, out y1 );
			m_viewer.ClientToPage( x2t, y2t, out x2, out y2 );

			x = x1;
			y = y1;
			w = x2 - x1;
			h = y2 - y1;
		}

		private void		ToPageRect( Rectangle rect,
			out double x, out double y )
		{
			double	w, h;

			ToPageRect( rect, out x, out y, out w, out h );
		}

		public int GetObjectIndexFromClientPos( int x, int y )
		{
			double x1 = 0.0;
			double y1 = 0.0;

			m_viewer.ClientToPage( x, y, out x1, out y1 );

			return GetObjectIndexFromPagePos( x1, y1 );
		}

		/// <summary>
		/// Walks from the highest index down, so the later object wins where objects overlap. The 6
		/// margin is added in page units around each object. Example: an object with X 10 and W 20
		/// is hit for any x from 4 to 36.
		/// </summary>
		private int GetObjectIndexFromPagePos( double x, double y )
		{
			int		offsetPixel		= 6;

			double	ex, ey;
			double	sx, sy;

			int		index;

			int count = m_document.GetObjectCount();

			if( count <= 0 ) return -1;

			CObject obj;
			for( int i = 0; i < count; i ++ )
			{
				index = count - 1 - i;
				obj = (CObject)m_document.GetObject( index );
				if( obj == null )					continue;
				if( obj.PropertyExists( "Layer" ) )	continue;

				sx = obj.X - offsetPixel;
				sy = obj.Y - offsetPixel;
				ex = sx + obj.W + 2 * offsetPixel;
				ey = sy + obj.H + 2 * offsetPixel;

				if( x >= sx && x <= ex && y >= sy && y <= ey )
				{
					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Converts a client-pixel offset into a page offset by converting 0,0 and dx,dy and taking
		/// the difference. This removes any fixed shift in the conversion, so only the scale
		/// applies to the offset.
		/// </summary>
		private void TranslateSelectedObjects(int dx, int dy)
		{
			ArrayList tagList		= m_tracker.TagList;

			int index;

			double x11, y11, x12, y12;
			double dx1, dy1;

			m_viewer.ClientToPage( 0, 0, out x11, out y11 );
			m_viewer.ClientToPage( dx, dy, out x12, out y12 );
			dx1 = x12 - x11;
			dy1 = y12 - y11;

			for( int i = 0; i < tagList.Count;  i ++)
			{
				index = (int)tagList[i];
				CObject obj = GetObject( index );
				obj.X += dx1;
				obj.Y += dy1;
			}
		}

		/// <summary>
		/// Returns false with fewer than two selected objects, or when an index has no object. Only
		/// the top-left corner is written back; sizes stay as they are.
		/// </summary>
		private bool AlignObjects()
		{
			ArrayList tagList		= m_tracker.TagList;
			ArrayList rectList		= m_tracker.RectList;

			int count = tagList.Count;
			if( count < 2 ) return false;

			CObject obj;
			int index;
			Rectangle rect;
			double x, y;
			// The loop stops at count - 1, so the last entry in the lists is not written back.
			for( int i = 0; i < count - 1; i ++ )
			{
				index = (int)tagList[i];
				obj = GetObject( index );
				if( obj == null ) return false;;
				rect = (Rectangle)rectList[i];
				m_viewer.ClientToPage( rect.X, rect.Y, out x, out y );
				obj.X = x;
				obj.Y = y;
			}

			return true;
		}

		/// <summary>
		/// Returns the position of tag in the tracker's lists, or -1 when nothing is tracked or the
		/// tag is absent.
		/// </summary>
		private int GetSelectArrayIndex( int tag )
		{
			if( !m_tracker.TrackerOn ) return -1;

			ArrayList tagList	= m_tracker.TagList;

			for( int i = 0; i < tagList.Count; i ++ )
			{
				if( tag == (int)tagList[i] )
					return i;
			}

			return -1;
		}

		/// <summary>
		/// All three tracker lists must lose the same position so that they stay in step. If one
		/// object remains, the single tracker is set to its rectangle again. If none remain, the
		/// tracker is turned off.
		/// </summary>
		private void RemoveSelect( int index )
		{
			m_tracker.RectList.RemoveAt( index );
			m_tracker.TagList.RemoveAt( index );
			m_tracker.RubberBandList.RemoveAt( index );

			if( m_tracker.SelectCount == 1 )
			{
				int tag = (int)m_tracker.TagList[0];
				CObject obj = GetObject( tag );
				m_tracker.SetTracker( ToScreenRect( obj ), tag );
			}
			else if( m_tracker.SelectCount == 0 )
			{
				m_tracker.TrackerOn = false;
			}
		}

		/// <summary>
		/// Indices with no object are skipped. The first object selected also becomes the single
		/// tracker rectangle.
		/// </summary>
		private void AddSelect( int index )
		{
			CObject obj = (CObject)m_document.GetObject( index );
			if( obj == null ) return;

			Rectangle rect = ToScreenRect( obj );
			m_tracker.AddSelect( rect, index );

			if( m_tracker.SelectCount == 1 )
			{
				m_tracker.SetTracker( rect, index );
				m_tracker.TrackerOn = true;
			}
		}

		/// <summary>
		/// All nine flags stay on for free-aspect shapes and for images that keep their aspect.
		/// Other keep-aspect objects and horizontal lines share one narrower mask, and vertical
		/// lines get their own.
		/// </summary>
		private int GetObjectHandleMask( CObject obj )
		{
			int handle = m_tracker.MakeHandleMask(	1, 1, 1, 1, 1, 1, 1, 1, 1 );
			if( CString.ToBoolean( obj.GetProperty( "KeepAspectRatio", false ) ) )
			{
				if( obj.Type == (int)CObject.Types.Image )
					handle = m_tracker.MakeHandleMask(	1, 1, 1, 1, 1, 1, 1, 1, 1 );
				else
					handle = m_tracker.MakeHandleMask(	0, 0, 0, 0, 0, 1, 0, 1, 1 );
			}
			else if( obj.Type == (int)CObject.Types.HorzLine )
			{
				handle = m_tracker.MakeHandleMask(	0, 0, 0, 0, 0, 1, 0, 1, 1 );
			}
			else if( obj.Type == (int)CObject.Types.VertLine )
			{
				handle = m_tracker.MakeHandleMask(	0, 0, 0, 0, 1, 0, 1, 0, 1 );
			}

			return handle;
		}

		//////////////////////////
		//  Callback Functions  //
		//////////////////////////
		private void Tracker_RubberBandSelect( Rectangle rect )
		{
			ArrayList arrRectList	= null;
			ArrayList arrTagList	= null;

			// Select objects in rect.
			SelectObjectsByRect( rect, out arrRectList, out arrTagList );
			// Update trackers.
			UpdateSelectedObjectTrackers( arrRectList, arrTagList );
		}

		private void Tracker_RubberBandResize( int handle, Rectangle rect )
		{
			UpdateObjects( rect, true );
			UpdateRepaint();
		}

		private void Tracker_RubberBandMove( Rectangle rect )
		{
			UpdateObjects( rect, false );
			UpdateRepaint();
		}

		/// <summary>
		/// A resize always treats the tracked object as the only target and writes all four values.
		/// A move writes only the position for a single object. With a multi-selection, the
		/// rectangle's X and Y are taken as a client-pixel offset and applied to every selected
		/// object.
		/// </summary>
		private void UpdateObjects( Rectangle rect, bool bAlwaysSingleObject )
		{
			CObject obj = GetObjectByTracker();
			if( bAlwaysSingleObject )
			{
				if( obj != null )
				{
					if( obj.Type == (int)CObject.Types.HorzLine ) rect.Height = 0;
					if( obj.Type == (int)CObject.Types.VertLine ) rect.Width = 0;
					ToPageRect( rect, out obj.X, out obj.Y, out obj.W, out obj.H );
					m_document.UpdateObject( obj );

					m_tracker.TrackerRect = ToScreenRect( obj );
				}
			}
			else
			{
				if( !m_tracker.IsMultiSelection() )
				{
					if( obj != null )
					{
						if( obj.Type == (int)CObject.Types.HorzLine ) rect.Height = 0;
						if( obj.Type == (int)CObject.Types.VertLine ) rect.Width = 0;
						ToPageRect( rect, out obj.X, out obj.Y );
					}
				}
				else
				{
					TranslateSelectedObjects( rect.X, rect.Y );
				}
			}
		}

		/// <summary>
		/// The preview bitmap is given both to the canvas and to the tracker background, so the
		/// tracker draws over the updated picture.
		/// </summary>
		private void UpdateRepaint()
		{
			Bitmap bm = m_viewer.GetPreviewBitmap();
			m_canvas.SetBitmap( bm );
			m_tracker.SetBackgroundBitmap( bm );
			m_tracker.Update();
		}

		/// <summary>
		/// Bounds are inclusive, so x equal to the bitmap width still counts as inside.
		/// </summary>
		private bool PointInCanvas( int x, int y )
		{
			int		sx = 0;
			int		sy = 0;
			int		ex = m_canvas.Bitmap.Width;
			int		ey = m_canvas.Bitmap.Height;

			if( x >= sx && x <= ex && y >= sy && y <= ey )
				return true;

			return false;
		}

		protected void Canvas_Click( object sender, EventArgs e )
		{
			( (GalneVia.Form.CanvasContainer)m_canvas.Parent ).
				MouseEvent( sender, VC.MOUSE_CLICK, null );
		}

		protected void Canvas_DoubleClick( object sender, EventArgs e )
		{
			( (GalneVia.Form.CanvasContainer)m_canvas.Parent ).
				MouseEvent( sender, VC.MOUSE_DOUBLECLICK, null );
		}

		protected void Canvas_MouseDown( object sender, MouseEventArgs e )
		{
			// The container hears of the press before the tracker, and it still hears of it while
			// the tracker is disabled.
			if( m_bDragDropMode ) return;

			( (GalneVia.Form.CanvasContainer)m_canvas.Parent ).
				MouseEvent( sender, VC.MOUSE_DOWN, e );

			if( !m_tracker.Enabled ) return;

			ProcessMouseDown( e.X, e.Y );
		}

		protected void Canvas_MouseUp( object sender, MouseEventArgs e )
		{
			// Ending a drag resets the cursor and the mode, then reports whether the drop fell on
			// the bitmap. The drop point goes out in page and in client coordinates, and the
			// container and tracker get nothing.
			if( m_bDragDropMode )
			{
				m_canvas.Cursor = Cursors.Arrow;
				m_bDragDropMode = false;

				double x, y;

				m_viewer.ClientToPage( e.X, e.Y, out x, out y );
				m_clsMessage.FireDragDropMouseUp( PointInCanvas( e.X, e.Y ),
					x, y, e.X, e.Y );

				return;
			}

			( (GalneVia.Form.CanvasContainer)m_canvas.Parent ).
				MouseEvent( sender, VC.MOUSE_UP, e );

			m_tracker.ReleaseTrack( e.X, e.Y );
			m_tracker.ClearTrackerDisplay();
			m_tracker.Update();
		}

		protected void Canvas_MouseMove( object sender, MouseEventArgs e )
		{
			if( m_bDragDropMode )
			{
				// The drag cursor is set again on each move so that it stays in place throughout
				// the drag.
				m_canvas.Cursor = m_dragDropCursor;
				return;
			}

			((GalneVia.Form.CanvasContainer)m_canvas.Parent).MouseEvent( sender, VC.MOUSE_MOVE, e );

			if( !m_tracker.Enabled ) return;

			m_tracker.TrackMouseMove( e.X, e.Y );

			int objIndex =  GetObjectIndexFromClientPos( e.X, e.Y  );

			// The hover cursor changes only while no tracker is shown.
			if( m_tracker.TrackerOn ) return;
			
			if( objIndex >= 0 )
			{
				int selIndex = GetSelectArrayIndex( objIndex );
				if( selIndex < 0 )
				{
					m_canvas.Cursor = Cursors.Hand;
				}
				else if( selIndex >= 0 && m_bShiftKey )
				{
					m_canvas.Cursor = Cursors.Arrow;
				}
			}
			else
			{
				m_canvas.Cursor = Cursors.Arrow;
			}
		}

		protected void Canvas_MouseWheel( object sender, MouseEventArgs e )
		{
			if( m_bDragDropMode ) return;

			((GalneVia.Form.CanvasContainer)m_canvas.Parent).MouseEvent( sender, VC.MOUSE_WHEEL, e );
		}

		protected void Canvas_KeyDown( object sender, KeyEventArgs e )
		{
			m_bShiftKey = e.Shift;
		}

		protected void Canvas_KeyPress( object sender, KeyPressEventArgs e )
		{
		}

		protected void Canvas_KeyUp( object sender, KeyEventArgs e )
		{
			// Releasing any key clears the flag, not only Shift.
			m_bShiftKey = false;
		}


	}
}
