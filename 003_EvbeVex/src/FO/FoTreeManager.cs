using System;
using System.Collections;

namespace EvbeVex.FO
{
	//****************************************************
	//
	//	FoTreeManager
	//
	//****************************************************
	//
	//	Proprietà:	
	//				id_max(request), il numero id max per ogni oggetto
	//				PagesInfo, informazioni strutturali delle pagine
	//				root, il capostipite alberatura
	//				marker, la marcatura corrente

	//	La classe FoTreeManager realizza una struttura ad albero per gli oggetti di tipo FoCustomNode
	//
	//
	//****************************************************
	internal class FoTreeManager
	{
		public int id_max;				// Id maggiore utilizzato per un Tag
		public ArrayList PagesInfo;		// Informazioni sulle pagine
		public FoTagNode root;		// Tag iniziale
		public FoTagNode marker;		// Marker di lavoro

		public FoTreeManager()
		{
			// Inizializzazione proprietà della classe FoTreeManager
			
			this.id_max=0;
			// One page info entry exists from the start, at index 0, for a Letter page.
			this.PagesInfo=new ArrayList();
			this.PagesInfo.Add(new EvbeVex.PDF.PdfPageInfo(612f, 792f));
			// The root keeps id 0. CloseNode stops climbing when it reaches id 0, and every other
			// node gets an id of 1 or more.
			this.root=new FoTagNode("");
			this.marker=this.root;
			
			
		}
		//-------------------------------
		// Inizio GetNewId
		// Ritorna un valore nuovo per l'Id
		//--------------------------------
		public int GetNewId()
		{//------------------
			this.id_max++;
			return this.id_max;
		}
		//--------------------------------
		// Inizio AddAfter
		// 
		//--------------------------------
		public void AddAfter(FoCustomNode fonode)
		{//------------------
			// The new node becomes a sibling after the marker; the marker must have a parent, so
			// this fails if the marker is the root.
			fonode.id = this.GetNewId();
			fonode.level = this.marker.level;
			ArrayList a=((FoTagNode)this.marker.parent).Childs;
			a.Add(fonode);
			fonode.parent = (FoTagNode)this.marker.parent;
			fonode.previous = this.marker;
			this.marker.next = fonode;

			// A text node cannot hold children, so the marker goes back to the parent; any other
			// node becomes the new marker.
			if (! (fonode is FoTextNode))
				this.marker = (FoTagNode)fonode;
			else 
				this.marker = (FoTagNode)fonode.parent;

		}
		//--------------------------------
		// Inizio AddBefore
		// 
		//--------------------------------
		public void AddBefore(FoCustomNode fonode)
		{//------------------
			fonode.id = this.GetNewId();
			fonode.level = this.marker.level;
			ArrayList a=((FoTagNode)this.marker.parent).Childs;
			// Inserts just before the marker, in the child list and in the sibling links.
			a.Insert(a.IndexOf(this.marker),fonode);
			
			fonode.parent = (FoTagNode)this.marker.parent;
			fonode.previous = this.marker.previous;
			if (this.marker.previous != null) this.marker.previous.next = fonode;
			fonode.next = this.marker;
			this.marker.previous = fonode;

			if (!(fonode is FoTextNode))
				this.marker = (FoTagNode)fonode;

		}
		//--------------------------------
		// Inizio AddChild
		// 
		//--------------------------------
		public void AddChild(FoCustomNode fonode)
		{//------------------
			fonode.id = this.GetNewId();
			fonode.level = this.marker.level+1;
			ArrayList a=this.marker.Childs;
			if (a.Count > 0)
			{
				((FoCustomNode)a[a.Count - 1]).next = fonode;
				fonode.previous = (FoCustomNode)a[a.Count - 1];
			}
			a.Add(fonode);
			fonode.parent = this.marker;
			if (!(fonode is FoTextNode))
				this.marker = (FoTagNode)fonode;

		}
		//--------------------------------
		// Inizio Add
		//-------------------------
		public void Add(FoCustomNode fonode)
		{//------------------
			// Se il nodo precedente a questo risulta "chiuso" allora aggiunge
			// questo nodo come figlio dello stesso padre del nodo chiuso 
			if(this.marker.closed) 
			{ 
				this.AddAfter(fonode); 
			}
			// Se il nodo precedente non risulta chiuso (e quindi può avere figli)
			//
			else          this.AddChild(fonode);
			

		}
		//----------------------------------
		// Inizio CloseNode
		//---------------------------
		public void CloseNode(string tagname)
		{//------------------
			// Marcatura di chiusura per tutti i nodi maggiori dell'ultimo trovato
			// Esempio riferito al tag: </HTML>,
			tagname=tagname.Remove(0,1);
			while(this.marker.id!=0)
			{
				if (this.marker.closed)
					this.marker = (FoTagNode)this.marker.parent; // Deve saltare indietro perchè è chiuso
				else 
				{
					// Every open tag passed on the way up is closed too, which handles tags that
					// are never closed explicitly.
					this.marker.Close();
					if (this.marker.name.ToLower()==tagname.ToLower()) break;
					this.marker = (FoTagNode)this.marker.parent;
						
				}

			}
		}
		//---------------------------------
		// Inizio CombineWith
		//-------------------------------
		public void CombineWith( FoTreeManager new_ftree )
		{
		}
	}
}
