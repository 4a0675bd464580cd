namespace Generic.Util {
	/// <summary>
	/// Position and size of a drawn item: x2/y2 are its right and bottom edges.
	/// </summary>
	public class CObject {
		public double x;
		public double y;
		public double width;
		public double height;
		public double x2;
		public double y2;
		public object obj;

		public CObject() {
		}

		public CObject(double x, double y, double width, double height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.x2 = x + width;
			this.y2 = y + height;
		}
	}
}
