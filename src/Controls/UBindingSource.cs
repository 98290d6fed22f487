/*
 * Records which items of a bound list were added, changed or deleted, keeping its own copy of the
 * items so that a deleted one can still be recorded after it has left the list. Each affected item
 * goes into modifiedObjects once, unwrapped first when it has a readable non-null "Object"
 * property. Setting DataSource through this class clears the record. GetModifiedObjects<T> returns
 * the recorded items as T, unwrapping them the same way.
 */
namespace Normevio.Controls {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Linq;
	using System.Reflection;
	using System.Windows.Forms;
	using Instruments;
	public class UBindingSource : BindingSource {
		/// <summary>
		/// Overridden ListChanged handler function.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnListChanged(ListChangedEventArgs e) {
			// A deleted item is no longer in the list, so it is taken from the copy of the items.
			object item = null;
			switch (e.ListChangedType) {
				// The copy must match the list's indexes, so the item at NewIndex in the copy is
				// the one just removed.
				case ListChangedType.ItemDeleted: item = items[e.NewIndex]; items.RemoveAt(e.NewIndex); break;
				case ListChangedType.ItemAdded: items.Insert(e.NewIndex, item = this[e.NewIndex]); break;
				case ListChangedType.ItemChanged: items[e.NewIndex] = item = this[e.NewIndex]; break;
				// Other change types, such as a reset or a move, rebuild the whole copy and record
				// nothing.
				default: items = this.Cast<object>().ToList(); break;
			}
			if (
				e.ListChangedType == ListChangedType.ItemDeleted
				|| e.ListChangedType == ListChangedType.ItemChanged
				|| e.ListChangedType == ListChangedType.ItemAdded
			) {
				// Because excIfNull is false, an item without a usable "Object" value gives null
				// here, and the item itself is recorded instead.
				var oItem = GetObjectFromObjectView(item, false);
				if (oItem != null) {
					if (!modifiedObjects.Contains(oItem)) {
						modifiedObjects.Add(oItem);
					}
				} else {
					if (!modifiedObjects.Contains(item)) {
						modifiedObjects.Add(item);
					}
				}
			}
			base.OnListChanged(e);
		}
		public object DataSource {
			get { return base.DataSource; }
			// The record is cleared before the new source is bound.
			set { modifiedObjects = new List<object>(); base.DataSource = value; } //reset modifiedObjects
		}
		public List<T> GetModifiedObjects<T>() where T : class {
			var res = new List<T>();
			if( modifiedObjects.AreThereItems() ) {
				Type typeOfObject = null,
					wantedTypeOfObject = typeof(T);
				object oItem;
				foreach( var obj in modifiedObjects ) {
					typeOfObject = obj.GetType();
					//if object is from that type or one derived from it
					if( wantedTypeOfObject.IsAssignableFrom(typeOfObject) ) {
						res.Add(obj as T);
						continue;
					}
					// Any other item must wrap a T, or the whole call throws.
					oItem = GetObjectFromObjectView(obj, false);
					if (oItem != null) {
						typeOfObject = oItem.GetType();
						if (wantedTypeOfObject.IsAssignableFrom(typeOfObject)) {
							res.Add(oItem as T);
						} else {
							throw Tools.NewNormevioException($"Типа на обекта в ObjectView в поле Object не е от желания за връщане ({ wantedTypeOfObject.Name }).");
						}
					} else {
						throw Tools.NewNormevioException($"Не можа да конвертира обект в биндинг соурс към { wantedTypeOfObject.Name }.");
					}
				}
			}
			return res;
		}
		/// <summary>
		/// Returns the value of the public "Object" property; with excIfNull set, it throws the
		/// collected message instead of returning null.
		/// </summary>
		object GetObjectFromObjectView(object obj, bool excIfNull) {
			if (obj == null) {
				throw Tools.NewNormevioException("obj == null");
			}
			object oItem = null;
			string strError = string.Empty;
			var tOfObj = obj.GetType();
			var p = tOfObj.GetProperty("Object");
			if (p != null) {// != null if object is ObjectView
				if (!p.CanRead) {
					strError = "За клас ObjectView поле Object не може да се чете.";
				} else {
					var objInClassObjectView = p.GetValue(obj, null);
					if (objInClassObjectView != null) {
						oItem = objInClassObjectView;
					} else {
						strError = "Обекта в ObjectView в поле Object e null.";
					}
				}
			} else {
				strError = "Обекта не е от тип ObjectView";
			}
			if (excIfNull && oItem == null) {
				if (strError.IsEmpty()) {
					throw Tools.NewNormevioException("error.IsEmpty() == true");
				} else {
					throw Tools.NewNormevioException(strError);
				}
			}
			return oItem;
		}
		/// <summary>
		/// Holds each item at most once, as checked by Contains.
		/// </summary>
		List<object> modifiedObjects = new List<object>();
		/// <summary>The items as they were after the last change of the list.</summary>
		List<object> items = new List<object>();
	}
}
