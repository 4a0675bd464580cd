/*
 * Plain holder for a width and a height, both doubles.
 */
namespace Def {
	public class CSize {
		public double width;
		public double height;

		public CSize(double width, double height) {
			this.width = width;
			this.height = height;
		}
	}
}
