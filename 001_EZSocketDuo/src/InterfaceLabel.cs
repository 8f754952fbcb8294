namespace EZSocketDuo {
	/// <summary>
	/// インターフェースラベルクラス
	/// </summary>
	public class InterfaceLabel : BaseLabel {

		/// <summary>
		/// アドレス
		/// </summary>
		public string Address { get; set; }

		/// <summary>
		/// アクセス権
		/// </summary>
		public TagAccessRights AccessRight { get; set; }

		/// <summary>
		/// 初期値
		/// </summary>
		public string InitialValue { get; set; }

		/// <summary>
		/// IOアクセスするか
		/// </summary>
		public bool IsIOAccess {
			get {
				return ((this.InterfaceType & 2) == 2 ? true : false);
			}
			set {
				if(value) {
					this.InterfaceType |= 2;
				}
				else {
					this.InterfaceType &= ~2;
				}
			}
		}

		/// <summary>
		/// IOアクセスを表示するか
		/// </summary>
		public bool IsIOAccessVisible {
			get {
				return ((this.EditStatus & 2) == 2 ? true : false);
			}
			set {
				if(value == true) {
					this.EditStatus |= 2;
				}
				else {
					this.EditStatus &= ~2;
				}

			}
		}

		/// <summary>
		/// モニタかどうか
		/// </summary>
		public bool IsMonitor {
			get {
				return ((this.InterfaceType & 1) == 1 ? true : false);
			}
			set {
				if(value) {
					this.InterfaceType |= 1;
				}
				else {
					this.InterfaceType &= ~1;
				}
			}
		}

		/// <summary>
		/// モニタを表示するかどうか
		/// </summary>
		public bool IsMonitorVisible {
			get {
				return ((this.EditStatus & 1) == 1 ? true : false);
			}
			set {
				if(value == true) {
					this.EditStatus |= 1;
				}
				else {
					this.EditStatus &= ~1;
				}

			}
		}

		/// <summary>
		/// 配列テンプレートかどうか
		/// </summary>
		internal bool IsArrayTemplate
		{
			get
			{
				if ( (this.DataType is ArrayType arrayType)
					&& (arrayType.Upper == 0)
					&& (arrayType.Lower == 0 )
					&& (arrayType.BaseType is StructureType))
				{
					return true;
				}
				return false;
			}
		}

	}
}
