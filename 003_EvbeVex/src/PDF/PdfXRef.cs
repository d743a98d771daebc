using System.Collections;

namespace EvbeVex.PDF
{
	/// <summary>
	/// La liste des objets PDF créé
	/// </summary>
	internal class PdfXRef
	{
		public ArrayList Items;
		public int ofs;


		public PdfXRef() {

			Items = new ArrayList();
			// Byte offset where the first object begins, right after the file header. Each
			// object's len is added in turn, so objects must be written in list order.
			ofs = 15;
		}


		/// <summary>
		/// Ajoute un nouvel objet, lui donne un numéro et lue :)
		/// </summary>
		public void NewItem(PdfObject newobj) {

			// Object numbers start at 1 because entry 0 is the free head of the xref table.
			newobj.num = Items.Count + 1;
			newobj.gen = 0;
			newobj.R = newobj.num  + " 0 R";
			Items.Add(newobj);
		}


		/// <summary>
		/// Recherche un objet PDF de type donné
		/// Objet par défaut: le premier objet de la liste
		/// </summary>
		public PdfObject FindObject(ePdfObjectType type) {

			for (int i = 0 ; i < Items.Count ; i++) {
				if (((PdfObject)Items[i]).type == type) return (PdfObject)Items[i];
			}

			// If no object has the type, the first one is returned. This throws when the list is
			// empty.
			return ((PdfObject)Items[0]);
		}


		/// <summary>
		/// Ecrit la définition de TOUS les objects
		/// </summary>
		public ByteClass WriteAllObjects() {

			ByteClass data = new ByteClass();
	
			for (int i = 0 ; i < Items.Count ; i++) {
				data.Add(((PdfObject)Items[i]).ObjectAsByteClass());
			}

			return data;
		}


		/// <summary>
		/// La liste de tous les objets et objets associés
		/// </summary>
		public ByteClass XRefAsByteClass() {

			ByteClass data = new ByteClass();

			data.Add("xref\n");		//le mot clé
			// The count includes the free entry 0.
			data.Add("0 " + (Items.Count + 1).ToString() + "\n");		//le nombre d'objet
			data.Add("0000000000 65535 f\n");		//le premier
			
			for (int i = 0 ; i < Items.Count ; i++) {
				// Each entry is a 10-digit zero-padded offset. This also moves ofs forward, so
				// calling it a second time gives wrong offsets.
				string s = ofs.ToString();
				while (s.Length < 10) {
					s = "0" + s;
				}
				data.Add(s + " 00000 n\n");		//la ligne de l'objet
				ofs += ((PdfObject)Items[i]).len;
			}

			return data;
		}
	}
}
