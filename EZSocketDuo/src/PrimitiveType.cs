namespace EZSocketDuo
{
	/// <summary>
	/// プリミティブタイプラベルクラスです。
	/// </summary>
	public class PrimitiveType : BaseLabelType
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public PrimitiveType()
		{
		}
	}
}
