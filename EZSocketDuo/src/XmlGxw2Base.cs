namespace EZSocketDuo {
	/// <summary>
	/// XML GX Works2 ベースクラス
	/// </summary>
	internal abstract class XmlGxw2Base<T> {
		/// <summary>
		/// XML解析結果
		/// </summary>
		public T XmlInstance {
			get; protected set;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected XmlGxw2Base(T xmlInstance) {
			this.XmlInstance = xmlInstance;
		}
	}
}
