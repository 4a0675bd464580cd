/*
 * Turns a filler design and its form data into the XML stored as a new fillerbook entry. save
 * builds the design part through _getFillerDesignContent, which walks every page with processPage
 * to collect one column name and one column type per field. It then adds the form type and, for
 * preprinted forms, the page images and a generated PDF, while other forms store only a PDF path.
 * The finished design and pdf tags go to the database under the current workbook id.
 */
using System;
using Generic.Util.Text;
using Generic.Util;
using App.Message;
using App.Storage;

namespace App.Action
{
	//-------------------------------------------------------------------------
	public class Done
	{
		/// <summary>
		/// Appends each field's name to headerRecord and its mapped column type to typeRecord, so
		/// the two arrays stay aligned by index across all pages.
		/// </summary>
		private static void processPage(CCollection items, CArray headerRecord, CArray typeRecord, CCollection map)
		{
			// A page that CString.IsEmpty reports as empty adds nothing.
			if (CString.IsEmpty(items))
			{
			}
			else
			{
				int count = items.Count;
				
				for (int i=0; i<count; i++)
				{
					CObj item = (CObj)items.Item(i);
					string name = item.name;
					string dataType = item.fieldType;
					// The field type is looked up in map, so for example "note" gives "NOTE".
					object columnType = map.Item(dataType);
					
					headerRecord.Push(name);
					typeRecord.Push(columnType);
				}
			}
		}
		
		private static string _getFillerDesignContent(CCollection designDoc)
		{
			CCollection map = new CCollection();
			
			map.Add("text", "STRING");
			map.Add("note", "NOTE");
			map.Add("hidden", "NOTE");
			map.Add("signature", "NOTE");
			
			//--- 헤더를 만든다.
			CCollection doc = (CCollection)designDoc.Item("doc");
			CCollection pages = (CCollection)doc.Item("pages");
			
			CArray typeRecord = new CArray();
			CArray headerRecord = new CArray();

			int pageCount = pages.Count;
			int childCount = pageCount;
			
			for (int i=0; i<pageCount; i++)
			{
				CCollection page = (CCollection)pages.Item(i);
				processPage(page, headerRecord, typeRecord, map);
			}
			
			// For example, fields "Name" (text) and "Memo" (note) give column types "STRING,NOTE"
			// and a single CSV header row holding Name and Memo.
			string columnTypes = typeRecord.Stringify(",");

			CArray tempRecords = new CArray();
			// CCsv.Stringify takes a list of records, so the header is wrapped as a one-row table.
			tempRecords.Push(headerRecord);
			string headerString = CCsv.Stringify(tempRecords);
			
			string designDocString = (string)designDoc.Item("sdoc");
			
			string content = "";
			
			content += CString.XmlMakeTag("column_types", columnTypes);
			content += CString.XmlMakeTag("csv", headerString);
			content += CString.XmlMakeTag("filler_design", designDocString);
			content += CString.XmlMakeTag("child_count", "" + childCount);
			
			return content;
		}
		
		//-------------------------------------------------------------
		private static string toImageContent(CCollection o)
		{
			byte[] buffer = (byte[])o.Item("Buffer");
			string image = CBuffer.BytesToBase64String(buffer);
			string ext = string.Concat(o.Item("Ext"));
			
			string content = "";
			content += CString.XmlMakeTag("ext", ext);
			content += CString.XmlMakeTag("image", image);
			
			return content;
		}

		private static string toImagesContent(CArray images)
		{			
			string content = "";
			int len = images.Length;
			
			for (int i=0; i<len; i++)
			{
				CCollection o = (CCollection)images[i];
				string image_content = toImageContent(o);
				string image_tag = "image_" + i;
				content += CString.XmlMakeTag(image_tag, image_content);
			}
			
			return content;
		}
		
		//-------------------------------------------------------------------------
		public static CCollection save(CCollection designDoc, string name, string pdf, CCollection newFiller)
		{
			// A missing FormType becomes "", which takes the non-preprinted branch.
			string formType = (newFiller.Exists("FormType")) ? string.Concat(newFiller.Item("FormType")) : "";
			
			string wbookId = Workbook.getWorkbookId();
			
			string designContent = _getFillerDesignContent(designDoc);
			string pdfContent = "";
			
			designContent += CString.XmlMakeTag("formType", formType);
			// Preprinted forms carry their images in the design and the PDF bytes as Base64 inside
			// the pdf tag, while other forms store only the given path, wrapped in a path tag.
			if (formType == "preprinted")
			{
				CArray images = (CArray)newFiller.Item("FormImages");
				string images_content = toImagesContent(images);
				designContent += CString.XmlMakeTag("images", images_content);
				
				byte[] pdfBuffer = DonePdf.generatePdf(newFiller);
				pdfContent = CBuffer.BytesToBase64String(pdfBuffer);
			}
			else
			{
				pdfContent = CString.XmlMakeTag("path", pdf);
			}
			
			string fillerDesignDoc = CString.XmlMakeTag("design", designContent);

			fillerDesignDoc += CString.XmlMakeTag("pdf", pdfContent);

			CCollection result = App.Storage.db.fillerbook_add(wbookId, name, fillerDesignDoc);
			
			return result;
		}
	}
}
