/*
 * Wraps text greedily into lines that fit a width measured with DrawString.calcString. calc splits
 * the text at spaces and adds words to the current line until the next word would make it too
 * wide. The result is a CCollection of AceObjects, each with a line's text and width, keyed "0",
 * "1" and so on. Empty text gives an empty collection, and text with no space becomes a single
 * line whatever its width.
 */
using System;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using Generic.Util;

namespace Zentafen.AceReport
{

	public class TextBreak
	{
		/// <summary>
		/// Tries to append word to the current line s. If the result is too wide, it reports a
		/// break and returns s with its old width w. Otherwise it returns the longer line and its
		/// measured width.
		/// </summary>
		static private AceObject _checkItem( XGraphics graphics, FontManager fontManager, double w, string s, string word, string attr, double width ) {
			string space = " ";
			string item;
			
			if (s!="") {
				item = s + space + word;
			} 
			else {
				item = s + word;
			}
			
			AceObject obj;
			double width1;
			
			obj = DrawString.calcString( graphics, fontManager, item, attr );
			width1 = obj.width;
			
			AceObject ret = new AceObject();

			// A line exactly as wide as the limit still fits.
			if (width1>width) {
				ret.linebreak = true;
				ret.width = w;
				ret.data = s;
			}
			else {
				ret.linebreak = false;
				ret.width = width1;
				ret.data = item;
			}
			
			return ret;
		}
		
		static private CCollection _toLines( XGraphics graphics, FontManager fontManager, string[] words, string attr, double width ) {
			CCollection atext = new CCollection();
			
			string word;
			AceObject check;
			double w = 0.0;
			string s = "";
			for (int i=0;i<words.Length;i++) {
				word = words[i];

				check = _checkItem( graphics, fontManager, w, s, word, attr, width );
				if (check.linebreak) {
					AceObject brk = new AceObject();
					brk.text = s;
					brk.width = w;
					// When the very first word is already too wide, s is empty, so no empty line
					// is added.
					if (s!="") atext.Add( string.Concat(atext.Count), brk );

					AceObject obj;
					obj = DrawString.calcString( graphics, fontManager, word, attr );
					// The word that did not fit starts the next line. If that word is wider than
					// the limit on its own, it is kept whole.
					s = word;
					w = obj.width;
				}
				else {
					w = check.width;
					s = check.data;
				}
			}
			
			// The last line is still pending after the loop, so it is added here.
			if (s!="") {
				AceObject o = new AceObject();
				o.text = s;

				o.width = w;
				atext.Add( string.Concat(atext.Count), o );
			}
			
			return atext;
		}

		static private CCollection _toSingleLine( XGraphics graphics, FontManager fontManager, string text, string attr, double width ) {
			CCollection atext = new CCollection();

			AceObject obj;
			obj = DrawString.calcString( graphics, fontManager, text, attr );
			
			AceObject o = new AceObject();
			o.text = text;
			o.width = obj.width;
			atext.Add( string.Concat(atext.Count), o );
			
			return atext;
		}

		static public CCollection calc( XGraphics graphics, FontManager fontManager, string text, string attr, double width ) {
			// first check is empty
			if (text=="") {
				return new CCollection();
			}
			else {
				
				string space = " ";
				// Without a space there is nothing to break at, so no wrapping is tried.
				bool isSpace = CString.Contains( text, space );
				
				if (isSpace==false) {
					CCollection clines = _toSingleLine( graphics, fontManager, text, attr, width );
					return clines;
				}
				

				// split by space
				string[] words = CString.Split( text, space );
				
				CCollection clines1;
				
				clines1 = _toLines( graphics, fontManager, words, attr, width );

				return clines1;
			}
		}

	}
}
