/*
 * Holds a block's name, operation, statement type and repeat count, with plain accessors. Changing
 * the repeat count also writes the new value into the Text on the first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class SentenciaModel : MonoBehaviour {

    public string nombre;
    public string operacionAsociada;
    public string tipoSentencia;
    public int repeticiones;

    public string getNombre()
    {
        return this.nombre;
    }

    public void setNombre(string nuevoNombre)
    {
        this.nombre = nuevoNombre;
    }

    public string getOperacionAsociada()
    {
        return this.operacionAsociada;
    }

    public void setOperacionAsociada(string nuevaOperacionAsociada)
    {
        this.operacionAsociada = nuevaOperacionAsociada;
    }

    public string getTipoSentencia()
    {
        return this.tipoSentencia;
    }

    public void setTipoSentencia(string nuevoTipoSentencia)
    {
        this.tipoSentencia = nuevoTipoSentencia;
    }

    public int getRepeticiones()
    {
        return this.repeticiones;
    }

    public void setRepeticiones(int nuevasReps)
    {
        this.repeticiones = nuevasReps;
    }

    public void aumentarRepeticiones()
    {
        setRepeticiones(getRepeticiones() + 1);
        // Expects a Text on the first child; the count has no upper limit.
        gameObject.transform.GetChild(0).GetComponent<Text>().text = getRepeticiones().ToString();
    }

    public void disminuirRepeticiones()
    {
        // The floor is 1: decreasing from 1 gives 0, which is raised back to 1, so the label never
        // shows less than 1.
        setRepeticiones(getRepeticiones() - 1);
        if(getRepeticiones() < 1)
        {
            setRepeticiones(1);
        }
        gameObject.transform.GetChild(0).GetComponent<Text>().text = getRepeticiones().ToString();
    }
}
