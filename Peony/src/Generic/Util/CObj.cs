namespace Generic.Util {
	/// <summary>
	/// One field of a design page as Export writes it; items holds its extra attributes.
	/// </summary>
	public class CObj {
		public string id;
		public string type;
		public string name;
		public string fieldType;
		public string hint;
		public double x;
		public double y;
		public double width;
		public double height;
		public CCollection items;

		public CObj() {
			items = new CCollection();
		}
	}
}
