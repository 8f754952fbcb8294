/*
 * Holds an interface label's address, access right and initial value, and exposes four boolean
 * flags as views over two inherited bit fields. I/O access and monitoring are bits of
 * InterfaceType, while whether each is shown is kept as bits of EditStatus. Each setter changes
 * only its own mask and leaves the other bits of the field as they were.
 */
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
				// True only when every bit of IOAccessInterface is set in InterfaceType.
				return ((this.InterfaceType & IOAccessInterface) == IOAccessInterface ? true : false);
			}
			set {
				if(value) {
					this.InterfaceType |= IOAccessInterface;
				}
				else {
					// ANDing with the complement clears just the bits of IOAccessInterface, so any
					// other bits held in InterfaceType are kept.
					this.InterfaceType &= ~IOAccessInterface;
				}
			}
		}

		/// <summary>
		/// IOアクセスを表示するか
		/// </summary>
		public bool IsIOAccessVisible {
			get {
				return ((this.EditStatus & EditStatusIOVisibility) == EditStatusIOVisibility ? true : false);
			}
			set {
				if(value == true) {
					this.EditStatus |= EditStatusIOVisibility;
				}
				else {
					this.EditStatus &= ~EditStatusIOVisibility;
				}

			}
		}

		/// <summary>
		/// モニタかどうか
		/// </summary>
		public bool IsMonitor {
			get {
				return ((this.InterfaceType & MonitoringInterface) == MonitoringInterface ? true : false);
			}
			set {
				if(value) {
					this.InterfaceType |= MonitoringInterface;
				}
				else {
					this.InterfaceType &= ~MonitoringInterface;
				}
			}
		}

		/// <summary>
		/// モニタを表示するかどうか
		/// </summary>
		public bool IsMonitorVisible {
			get {
				return ((this.EditStatus & EditStatusMonitoringVisibility) == EditStatusMonitoringVisibility ? true : false);
			}
			set {
				if(value == true) {
					this.EditStatus |= EditStatusMonitoringVisibility;
				}
				else {
					this.EditStatus &= ~EditStatusMonitoringVisibility;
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
				// An array type whose lower and upper bounds are both zero and whose element type
				// is a structure counts as a template; e.g. bounds 0..0 over a structure gives
				// true, while 0..3, or 0..0 over a non-structure type, gives false.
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
