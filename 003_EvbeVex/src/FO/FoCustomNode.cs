using System;
using System.Collections;

namespace EvbeVex.FO
{
	//																		    //
	//	              CLASSE FoCustomNode										//
	//                                                                          //  
	//-------------------------------------------------------------------------- //
	internal class FoCustomNode
	{
		public FoCustomNode parent;
		public FoCustomNode previous;
		public FoCustomNode next;
		public string name;		// Nome del tag 
		public int level;	    // Livello dell'annidamento
		public int id;			// Identificativo del nodo(univoco)
		public bool closed;		// Flag di avvenuta chiusura del tag, (per tag senza chiusura esplicita)
		public int flag;

		// Costruttore
		public FoCustomNode()
		{//--------------------------


			this.name="";
			this.level=0;
			this.id=0;
			this.closed=false;
			// Zero means the node is not tied to any table.
			this.flag=0; // Non associato a nessuna tabella

		}
		//-------------------------------------
		// AddToTree
		//--------------------------
		public void AddToTree(FoTreeManager fotree)
		{//-----------------------------------------------
			// Add decides whether the node becomes a child or a sibling, depending on whether the
			// current marker is closed.
			fotree.Add(this);
		}
		//-----------------------------
		// Close()
		//-----------------------------
		public void Close()
		{//-------------
			this.closed=true;
		}
		//------------------------------
		// Fine class FoCustomNode

	}
	//================================



	//
	//	 Attributi relativi all'oggetto FoTagNode
	//
	//--------------------------------------------
	internal class AttributeClass
	{
		public string name; // Name  Atributo di tipo Nome
		public string value; // Value Attributo di tipo Valore
		//-----
		public AttributeClass(string Name, string Value)  //Constructor
		{//----------------------------------------------
			this.name=Name;
			this.value=Value;
		}

	}
	//============================================



	//																		    //
	//	              CLASSE FoTagNode													//
	//**************************************************************************
	internal class FoTagNode: FoCustomNode
	{//----------------------------------------


		public System.Collections.ArrayList Childs;
		public System.Collections.ArrayList Attributes; // StatementAttribute

		//-----------
		// Constructor
		public FoTagNode(string newname)
		{//-----------------------------
			this.name=newname;
			this.Childs=new ArrayList();
			this.Attributes = new ArrayList();

		}
		//--------------------
		// Metodo AddAttribute
		public void AddAttribute(string attr_name, string attr_value)
		{//------------
			// Inserisce nella lista Attributes l'attributo in arrivo 
			AttributeClass s =new AttributeClass(attr_name, attr_value);
			this.Attributes.Add(s);
				
		}
		//---------------------------
		// Metodo GetAttribute
		public AttributeClass GetAttribute(string attr_name)
		{//------------
			// Cerca l'attributo per nome, senza distinguere maiuscole e minuscole
			for(int i = 0; i < this.Attributes.Count; i++)
			{
				// Matching ignores case, and the first match wins when names repeat.
				if (((AttributeClass)this.Attributes[i]).name.ToLower()==attr_name.ToLower()) 
					return (AttributeClass)this.Attributes[i];
			}
			return null;
				
		}

		//============================================
		// FINE CLASSE FoTagNode
		//*************************************************

	}

}
